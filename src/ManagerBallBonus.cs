/*
 * Tracks five bonus counts saved in PlayerPrefs, shows them on their labels every frame and spends
 * one when its button is clicked. Four buttons each take one from a count and pass a fixed ID to
 * ManagerController.BonusBall, only while no bonus is active. The Bua button instead sets
 * ManagerController.IsBua and enables an animator, which EnabledBua later stops and un-rotates.
 * Awake publishes the instance through Ins, and Start loads the counts and wires the buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManagerBallBonus : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake; the last instance to wake replaces any earlier one.
	/// </summary>
	public static ManagerBallBonus Ins;
    public Button BonusSet;
    public Button BonusBallLua;
    public Button BonusBongNhieuMau;
    public Button BonusBallBoom;
	public Button Bua;
	public static int IDBonusSet = 12;
	public static int IDBonusLua = 13;
	public static int IDBonusNhieuMau = 11;
	public static int IDBonusBoom = 10;
	public Text TxtValueSet;
	public Text TxtValueLua;
	public Text TxtValueBongNhieuMai;
	public Text TxtValueBoom;
	public Text TxtValueBua;
	private int ValueSet;
	private int ValueLua;
	private int ValueNhieuMau;
	private int ValueBoom;
	private int ValueBua;
	public Animator AniBua;
	
	void Awake()
	{
		Ins = this;
	}

    void Start() 
	{
		// Missing keys load as 0, and each key must match the one its click handler saves under.
		ValueSet = PlayerPrefs.GetInt ("ValueSet", 0);
		ValueLua = PlayerPrefs.GetInt ("ValueLua", 0);
		ValueNhieuMau = PlayerPrefs.GetInt ("ValueNhieuMau", 0);
		ValueBoom = PlayerPrefs.GetInt ("ValueBoom", 0);
		ValueBua = PlayerPrefs.GetInt ("ValueBua", 0);
        BonusSet.onClick.AddListener(BonusSetOnClick);
        BonusBallLua.onClick.AddListener(BonusBallLuaOnClick);
        BonusBongNhieuMau.onClick.AddListener(BonusBallNhieuMauOnClick);
        BonusBallBoom.onClick.AddListener(BonusBallBoomOnClick);
        Bua.onClick.AddListener(BuaOnClick);
    }

	
	/// <summary>
	/// Labels are rewritten every frame, so a changed count appears with no other call.
	/// </summary>
	void Update () {
		TxtValueSet.text = ValueSet.ToString ();
		TxtValueLua.text = ValueLua.ToString ();
		TxtValueBongNhieuMai.text = ValueNhieuMau.ToString ();
		TxtValueBoom.text = ValueBoom.ToString ();
		TxtValueBua.text = ValueBua.ToString ();
	}
    public void BonusSetOnClick() {
		if (!ManagerController.Instance.IsBonus) {
				if (ValueSet > 0) {
						ValueSet--;
						// Saved right after the decrement, so a spent bonus stays spent in later
						// sessions.
						PlayerPrefs.SetInt ("ValueSet", ValueSet);
						ManagerController.Instance.BonusBall (IDBonusSet);
				}
		}
    }

    public void BonusBallLuaOnClick() {
		if (!ManagerController.Instance.IsBonus) {
						if (ValueLua > 0) {
								ValueLua--;
								PlayerPrefs.SetInt ("ValueLua", ValueLua);
								ManagerController.Instance.BonusBall (IDBonusLua);
						}
				}
	}
      public void BonusBallNhieuMauOnClick() {
		if (!ManagerController.Instance.IsBonus) {
						if (ValueNhieuMau > 0) {
								ValueNhieuMau--;
								PlayerPrefs.SetInt ("ValueNhieuMau", ValueNhieuMau);
				ManagerController.Instance.BonusBall (IDBonusNhieuMau);
						}
				}
	}
	public void BonusBallBoomOnClick() {
		if (!ManagerController.Instance.IsBonus) {
						if (ValueBoom > 0) {
								ValueBoom--;
								PlayerPrefs.SetInt ("ValueBoom", ValueBoom);
								ManagerController.Instance.BonusBall (IDBonusBoom);
						}
				}
	}
	public void BuaOnClick()
	{
		// Gated on IsBua rather than IsBonus, so a Bua can be spent while another bonus is active.
		if (!ManagerController.Instance.IsBua) {
						if (ValueBua > 0) {
								ValueBua--;
								PlayerPrefs.SetInt ("ValueBua", ValueBua);
								ManagerController.Instance.IsBua = true;
								AniBua.enabled = true;
				print ("Bonus Bua");
						}
				}
	}
	/// <summary>
	/// Stops the animator that BuaOnClick enabled and zeroes the rotation it left; IsBua is not
	/// cleared here.
	/// </summary>
	public void EnabledBua()
	{

		AniBua.enabled = false;
		AniBua.gameObject.GetComponent<RectTransform>().eulerAngles = new Vector3(0,0,0);
	}
}
