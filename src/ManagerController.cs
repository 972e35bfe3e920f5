/*
 * Runs one bubble-shooter level on a staggered grid held in Balls[row, column]. Start loads the
 * level's shot budget and map, and Update moves the grid down, aims from the pointer and launches
 * the loaded ball. CheckEat, given a ball in the grid, flood-fills same-ID neighbours with Check
 * and removes groups of three or more; CheckBallNoDown then walks from row 0 with CheckNoDown, and
 * every grid ball it does not reach is released to fall under physics. IDs 9, 11 and 12 instead
 * clear a neighbourhood, a row or a column, then drop loose balls through CheckBallEatBonus. When
 * the walk finds row 0 empty it sets isWin, and Update then rates stars, saves them through
 * LevelControl and shows the win once no shots remain.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using ObjectPool;
using SimpleJSON;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
public class ManagerController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened controller.
    /// </summary>
    public static ManagerController Instance;
    /// <summary>
    /// NumRow and NumColl size Balls when the field is initialised, so changing them later does not
    /// resize the grid; with StartRow 0 a map must hold at least 48 * 11 = 528 entries.
    /// </summary>
    public static int NumRow = 48;
    public static int NumColl = 11;

    [Header("Danh Sach Hinh Anh BAll")]
    public List<Sprite> BallImgs;
    /// <summary>
    /// Indexed [row, column], and null marks an empty cell. Odd rows sit half a ball width to the
    /// right of even rows, which is why neighbour walks look at column-1 diagonals on even rows and
    /// column+1 diagonals on odd rows.
    /// </summary>
    public BallScript[,] Balls = new BallScript[NumRow, NumColl];
    public int SpeedFireBall = 20;
    /// <summary>
    /// Count of balls per ID. Read fills it, CheckBallNoDown rebuilds it from attached balls only,
    /// and GetTypeBall refuses any ID whose count is zero.
    /// </summary>
    public int[] TypeBallCount = new int[12];
    int _score = 50;

    [Header(" Thong Tin Ball && Game")]
    public bool _isPlaying;
    public bool isWin;
    public int NumTypeBall;
    public int NumberCountFire;
    public float BallWidth;
    public float BallHeight;
    public int StartRow;
    public Vector2 InitPos;
    public int GameLevel;
    public bool IsBua;
    public bool IsBonus;
    public GameObject BallPrefab;
    /// <summary>
    /// Shot budget per level, read at index GameLevel-1, so level 1 takes the first entry.
    /// </summary>
    int[] LsFire = new []  {
        10,30,30,30,30,40,30,40,
        40,30,30,30,30,30,30,30,30,30,30,30,40,40,
        30,30,30,30,40,30,40 ,
        30,30,30,30,30,30,30,30,30,30,30,30,30,30,
        30,40,30,30,30,30,40,30,40,
        30,30,30,30,30,30,30,30,30,30,30,30,30,
        40,30,30,30,30,40,30,40 ,30,30,30,30,30,30,30,30,30,30,30,30,30,30,
        30,40,30,30,30,30,40,30,40 ,30,30,30,30,30,30,30,30,30,30,30,30,40
    };

    [Header("")]
    public RectTransform ImgTop;
    public Transform LinePos;
    /// <summary>
    /// Awake appends six offsets in world units: right, up-right, up-left, left, down-left,
    /// down-right.
    /// </summary>
    public List<Vector2> Directs;

    public Transform May; 				// Cái... May
    public Transform DirectObj;
    public Transform DirectObj2;
    public bool IsMoving;
    public BallScript FlyingBall;
    public Transform SecondBallPos;
    public bool IsOddRow;
    public List<int> LsNumBall;
    public BallScript _firstBall;
    public BallScript _secondBall;
    public GameObject BrustFile;
    public GameObject ThunderLine;
    public GameObject EffecBall;
    public Vector2 SpeedFallingDown;
    public bool IsMoveDown; 	// Cho May Di Chuyển Lên
    public bool IsMoveDown2;
    public int ScoreGame;
    public int HightScore;
    /// <summary>
    /// Base for star rating: ten per shot in the budget plus ten per ball that Read places.
    /// </summary>
    int ScoreLevel;
    // The private part
    private int _touchindex = -1;
    private Vector2 _mousePos;
    private Vector3 _directAngle;
    private Vector2 _moveDirect;
    /// <summary>
    /// Scratch lists reused by every match walk and attachment walk; each is cleared when its walk
    /// starts, so its contents are only meaningful right after that walk.
    /// </summary>
    List<BallScript> _ballsRemove = new List<BallScript>();
    List<BallScript> _ballsNoDown = new List<BallScript>();
    int _rowDown;
    /// <summary>
    /// Running total of balls removed by consecutive matching shots; a shot that matches fewer than
    /// three resets it.
    /// </summary>
    int numBalleat;
    Vector3 _firePos;
    int starLevel;
    /// <summary>
    /// Set false at launch and true again only when the promoted ball finishes its 0.5 s tween to
    /// _firePos.
    /// </summary>
    private bool canShoot = true;
    private void Awake()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            _touchindex = 0;
        }

        Instance = this;
        // The extra 0.01 leaves a small gap between neighbouring balls.
        BallWidth = BallPrefab.GetComponent<SpriteRenderer>().bounds.size.x + 0.01f;
        // Mathf.Sin takes radians, so the factor is sin(45 rad), about 0.851; a sprite 1 unit tall
        // gives a row step of about 0.861.
        BallHeight = BallPrefab.GetComponent<SpriteRenderer>().bounds.size.y * Mathf.Sin(45) + 0.01f;
        // Centres the columns: with BallWidth 0.5, x = -11 * 0.5 / 2 + 0.125 = -2.625, so even-row
        // column j sits at -2.625 + 0.5 * j and odd rows add 0.25.
        InitPos.x = -NumColl * BallWidth / 2f + BallWidth / 4f;
        StartRow = 0;
        // Row 0 sits two row steps below May; Update recomputes this every frame, so new positions
        // follow May as it moves.
        InitPos.y = May.position.y - 2 * BallHeight;
        Directs.Add(new Vector2(BallWidth, 0));
        Directs.Add(new Vector2(BallWidth / 2, BallHeight));
        Directs.Add(new Vector2(-BallWidth / 2, BallHeight));
        Directs.Add(new Vector2(-BallWidth, 0));
        Directs.Add(new Vector2(-BallWidth / 2, -BallHeight));
        Directs.Add(new Vector2(BallWidth / 2, -BallHeight));
        // Starts at 1 unit per second downward; the two setters below switch between 2 and 0.1 per
        // second.
        SpeedFallingDown = new Vector2(0, -1f);
    }
    public void SetSpeedFallingDown()
    {
        SpeedFallingDown = new Vector2(0, -2);
    }

    public void SetSpeedFallingDownDefault()
    {
        // At 0.1 per second and 60 frames per second, FallDown moves everything about 0.0017 units
        // per frame.
        SpeedFallingDown = new Vector2(0, -1 / 10f);
    }
    void Start()
    {
        API.HideBanner();
        // GameLevel is 1-based; every per-level list is indexed with GameLevel-1.
        GameLevel = PlayerPrefs.GetInt("LevelGame", 1);
        List<int> listS= LevelControl.GetListScore();
        HightScore = listS[GameLevel-1];
        if (HightScore<0) HightScore=0;
        DieuHuong.Ins.SetStar(0);
        try
        {
            NumberCountFire = LsFire[GameLevel - 1];

        }
        catch (System.Exception)
        {
            NumberCountFire = 30;
            throw;
        }
        // Set before Read, which adds 10 for each ball it places; 30 shots and 40 balls end at 300
        // + 400 = 700.
        ScoreLevel = NumberCountFire * 10;
        _isPlaying = true;
        IsMoveDown = true;
        IsMoveDown2 = true;
        NumTypeBall = 6;

        // Both must run before the first GetTypeBall call: GetAllValueBall supplies the candidate
        // IDs and Read supplies the counts that decide which of them are allowed.
        GetAllValueBall(NumTypeBall);
        Read(GameLevel);

        // _firePos is the firing slot. Every newly loaded ball tweens to this point.
        _firePos.x = DirectObj2.position.x - 0.001f;
        _firePos.y = DirectObj2.position.y;
        _firePos.z = 0;
        // Neither loaded ball is entered in Balls; both get row and column 0 from SetId.
        _firstBall = GetBall(_firePos);
        _firstBall.SetId(GetTypeBall(), 0, 0);
        _secondBall = GetBall(SecondBallPos.position);
        _secondBall.SetId(GetTypeBall(), 0, 0);
    }

    void Update()
    {
        // Runs every frame while isWin is set, but only acts once at most two objects tagged Ball
        // remain in the scene.
        if (isWin)
        {
            int ballNum = GameObject.FindGameObjectsWithTag("Ball").Length;
            if (ballNum <= 2)
            {
                // Only scores above ScoreLevel are rated; otherwise starLevel keeps the 0 that
                // CheckBallNoDown set when the win began.
                if (ScoreGame>ScoreLevel)
                {
                    
                        starLevel = 1;
                    // The ratio is score over seven times ScoreLevel. For example, ScoreLevel 500
                    // gives 3500, and a score of 2000 gives about 0.57, which is 1 star. Below 0.35
                    // keeps that 1 star; 3 stars only from 0.85 up.
                    float d = (float) ScoreGame / (ScoreLevel*7);
                    if (d > 0.35f && d <0.75f)
                    {
                        starLevel = 1;
                    }
                    else if(d >= 0.75f && d <0.85f)
                    {
                        starLevel = 2;
                    }else if (d >= 0.85f)
                    {
                   
                        starLevel = 3;
                    }
                }
                // Saved stars only ever rise. ShowWin needs NumberCountFire below 1, which
                // BonusBallAffterWin ensures by zeroing it after spending leftover shots.
                List<int> listStar= LevelControl.GetStar();
                if (listStar[GameLevel-1]<starLevel)
                {
                    listStar[GameLevel-1]= starLevel;
                }
                if (listStar[GameLevel]<0) listStar[GameLevel]=0;
                LevelControl.SetListStar(listStar);
                if (NumberCountFire<1) ShowWin();
            }
        }
        // Sent to the UI every frame; for example ScoreGame 700 with ScoreLevel 700 gives 700 /
        // 4900, about 0.143.
        var star = (float) ScoreGame / (ScoreLevel * 7);

        DieuHuong.Ins.SetStar(star);
        InitPos.y = May.position.y - 2 * BallHeight;

        // Sits before the _isPlaying check, so a score that rises after play has stopped is still
        // saved.
        if (ScoreGame > HightScore)
        {
            HightScore = ScoreGame;
            List<int> list = LevelControl.GetListScore();
            list[GameLevel-1]= HightScore;
            LevelControl.SetListScore(list);
        }
        // Descent and input below run only while playing; CheckBallNoDown and GameOver clear
        // _isPlaying.
        if (!_isPlaying) return;

        if (IsMoveDown && IsMoveDown2) FallDown();

        // No aiming or firing while a ball is flying or while the pointer is over a UI element.
        if (!IsMoving && !EventSystem.current.IsPointerOverGameObject(_touchindex))
        {
            if (Input.GetMouseButton(0))
            {
                _mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // _mousePos keeps the last held position. The aim changes only while it is above
                // LinePos, and the release check below uses the same test, so letting go below the
                // line fires nothing.
                if (_mousePos.y > LinePos.position.y)
                {
                    // The -90 stored here is undone by the +90 at launch, so the ball travels
                    // along the angle CallAngle returned, in degrees.
                    _directAngle.z = DirectObj.CallAngle(_mousePos) - 90;
                    DirectObj.eulerAngles = _directAngle;
                }
            }
            if (Input.GetMouseButtonUp(0) && canShoot)
            {
                if (_mousePos.y > LinePos.position.y)
                {
                    if (IsBonus)
                    {
                        IsBonus = false;
                    }
                    FlyingBall = null;
                    FlyingBall = _firstBall;
                    IsMoving = true;
                    // Example: an angle of 90 stores z = 0, and launch velocity is (cos 90°, sin
                    // 90°) * 20 = (0, 20), straight up.
                    _moveDirect.x = Mathf.Cos((_directAngle.z + 90) * Mathf.Deg2Rad);
                    _moveDirect.y = Mathf.Sin((_directAngle.z + 90) * Mathf.Deg2Rad);
                    _moveDirect *= SpeedFireBall;
                    _firstBall.GetComponent<Rigidbody2D>().velocity = _moveDirect;
                    _firstBall.GetComponent<Rigidbody2D>().isKinematic = false;
                    _firstBall.GetComponent<CircleCollider2D>().enabled = true;
                    // The waiting ball becomes the loaded one and tweens to the firing slot; a
                    // fresh ball with a random allowed ID takes the waiting slot.
                    _firstBall = _secondBall;
                    _firstBall.transform.DOMove(_firePos,.5f).OnComplete(()=>
                    {
                        canShoot = true;
                    });
                    _secondBall = null;
                    canShoot = false;
                    _secondBall = GetBall(SecondBallPos.position);
                    _secondBall.SetId(GetTypeBall(), 0, 0);
                    // Once the budget is below 1, the next CheckEat that leaves a ball in row 0,
                    // or that matches fewer than three, ends the game.
                    NumberCountFire--;
                }
            }
        }

    }
    /// <summary>
    /// ID is 1-based like the map values, so 1 becomes ball ID 0. Ignored while a ball is flying;
    /// IsBonus is cleared by the next launch.
    /// </summary>
    public void BonusBall(int ID)
    {
        
        if (!IsMoving)
        {
            IsBonus = true;
            _firstBall.SetId(ID - 1, 0, 0);
        }
    }
    /// <summary>
    /// Only the IDs are exchanged; both objects stay where they are, so no tween is needed.
    /// </summary>
    public void SwapsBall()
    {
        int _id = _firstBall.ID;
        _firstBall.SetId(_secondBall.ID, 0, 0);
        _secondBall.SetId(_id, 0, 0);
    }

    /// <summary>
    /// Every grid ball and May move by the same step, which keeps each row at InitPos.y - row *
    /// BallHeight as Update refreshes InitPos.
    /// </summary>
    void FallDown()
    {
        for (int i = 0; i < NumRow; i++)
        {
            for (int j = 0; j < NumColl; j++)
            {
                if (Balls[i, j] != null)
                {
                    Balls[i, j].transform.position += (Vector3)SpeedFallingDown * Time.deltaTime;
                }
            }
        }
        May.position += (Vector3)SpeedFallingDown * Time.deltaTime;
    }

    /// <summary>
    /// kiểm tra ăn bóng. Start từ giữa ăn ra xung quanh
    /// </summary>
    /// <param name="ball"></param>
    public void CheckEat(BallScript ball)
    {
        // IDs 0 to 6 match by colour; 9, 11 and 12 go to special handlers, and any other ID does
        // nothing here.
        if (ball.ID < 7)
        {
            _ballsRemove.Clear();
            _ballsRemove.Add(ball);
            // The seed is already in the list, so Check's Contains tests keep it from being added
            // twice.
            Check(ball);
            if (_ballsRemove.Count >= 3)
            {
                // A successful match restarts the descent if it had been halted.
                if (!IsMoveDown)
                    IsMoveDown = true;
                numBalleat += _ballsRemove.Count;
                foreach (BallScript item in _ballsRemove)
                {
                    item.DeleteBall2();

                    // The cell is cleared before the attachment walk, so removed balls cannot hold
                    // others up.
                    Balls[item.ROW, item.COLL] = null;
                    if (ManagerSound.Ins != null)
                        ManagerSound.Ins.PlaySoundBallBreak();

                }
                // Grid balls not reached from row 0 become dynamic bodies with gravity 1, a random
                // push of up to 300 per axis, a solid collider and layer Ball2, and leave the
                // grid. If row 0 was empty, CheckBallNoDown has already set isWin and stopped
                // play.
                CheckBallNoDown();

                for (int i = StartRow; i < NumRow; i++)
                {
                    for (int j = 0; j < NumColl; j++)
                    {
                        if (Balls[i, j] != null && !_ballsNoDown.Contains(Balls[i, j]))
                        {
                            GameObject obj = Balls[i, j].gameObject;
                            Balls[i, j] = null;
                            obj.name = "Down";
                            obj.GetComponent<Rigidbody2D>().isKinematic = false;
                            obj.GetComponent<Rigidbody2D>().gravityScale = 1;
                            obj.GetComponent<Rigidbody2D>().AddForce(new Vector3(Random.RandomRange(-300, 300), Random.RandomRange(-300, 300), 0));
                            obj.GetComponent<CircleCollider2D>().isTrigger = false;
                            obj.layer = LayerMask.NameToLayer("Ball2");
                        }
                    }
                }
                bool isgameover = true;
                // A loss is only raised while row 0 still holds a ball and no shots remain. A
                // cleared top row is left to the win path in CheckBallNoDown.
                for (int numcoll = 0; numcoll < NumColl; numcoll++)
                {
                    if (Balls[0, numcoll] != null)
                    {
                        isgameover = false;
                        break;
                    }
                }
                if (!isgameover && NumberCountFire < 1)
                {
                    GameOver();
                }
            }
            else
            {
                // A shot matching fewer than three resets the streak, and with no shots left it
                // ends the game.
                numBalleat = 0;
                if (NumberCountFire < 1)
                {
                    GameOver();
                }
            }
        }
        else
        {
            switch (ball.ID)
            {
                case 11:
                    CheckEatBonusBallSet(ball);
                    break;
                case 12:
                    CheckEatBonusBallLua(ball);
                    break;
                case 9:
                    CheckBonusBallBoom(ball);
                    break;
            }
        }
    }

    /// <summary>
    /// Same drop as after a match, without a match walk first.
    /// </summary>
    public void DropLooseBalls()
    {
        CheckBallNoDown();
        for (int i = StartRow; i < NumRow; i++)
        {
            for (int j = 0; j < NumColl; j++)
            {
                if (Balls[i, j] != null && !_ballsNoDown.Contains(Balls[i, j]))
                {
                    GameObject obj = Balls[i, j].gameObject;
                    Balls[i, j] = null;
                    obj.name = "Down";
                    obj.GetComponent<Rigidbody2D>().isKinematic = false;
                    obj.GetComponent<Rigidbody2D>().gravityScale = 1;
                    obj.GetComponent<Rigidbody2D>().AddForce(new Vector3(Random.RandomRange(-300, 300), Random.RandomRange(-300, 300), 0));
                    obj.GetComponent<CircleCollider2D>().isTrigger = false;
                    obj.layer = LayerMask.NameToLayer("Ball2");
                }
            }
        }
    }

    /// <summary>
    /// Saves a new best at once; Update also repeats this save every frame.
    /// </summary>
    public void AddScore(int _score)
    {
        ScoreGame += _score;
        if (ScoreGame > HightScore)
        {
            HightScore = ScoreGame;
            List<int> list= LevelControl.GetListScore();
            list[GameLevel-1]= HightScore;
            LevelControl.SetListScore(list);
        }
    }

    /// <summary>
    /// ball boom
    /// </summary>
    /// <param name="ball"></param>
    public void CheckBonusBallBoom(BallScript ball)
    {
        // Recycles up to six neighbours plus the ball's own cell back to the pool, each with a
        // BrustFile effect; this method adds no score.
        if (ball.COLL + 1 < NumColl && Balls[ball.ROW, ball.COLL + 1] != null)
        {
            Instantiate(BrustFile, Balls[ball.ROW, ball.COLL + 1].gameObject.transform.position, Quaternion.identity);
            Balls[ball.ROW, ball.COLL + 1].gameObject.Recycle();
            Balls[ball.ROW, ball.COLL + 1] = null;
        }
        if (ball.COLL > 0 && Balls[ball.ROW, ball.COLL - 1] != null)
        {
            Instantiate(BrustFile, Balls[ball.ROW, ball.COLL - 1].gameObject.transform.position, Quaternion.identity);
            Balls[ball.ROW, ball.COLL - 1].gameObject.Recycle();
            Balls[ball.ROW, ball.COLL - 1] = null;
        }
        if (ball.ROW > StartRow && Balls[ball.ROW - 1, ball.COLL] != null)
        {
            Instantiate(BrustFile, Balls[ball.ROW - 1, ball.COLL].gameObject.transform.position, Quaternion.identity);
            Balls[ball.ROW - 1, ball.COLL].gameObject.Recycle();
            Balls[ball.ROW - 1, ball.COLL] = null;
        }
        if (ball.ROW + 1 < NumRow && Balls[ball.ROW + 1, ball.COLL] != null)
        {
            Instantiate(BrustFile, Balls[ball.ROW + 1, ball.COLL].gameObject.transform.position, Quaternion.identity);
            Balls[ball.ROW + 1, ball.COLL].gameObject.Recycle();
            Balls[ball.ROW + 1, ball.COLL] = null;
        }
        // Diagonal neighbours depend on row parity: column-1 on even rows, column+1 on odd rows.
        if (!ball.IsOddRow)
        {
            if (ball.ROW > StartRow && ball.COLL > 0 && Balls[ball.ROW - 1, ball.COLL - 1] != null)
            {
                Instantiate(BrustFile, Balls[ball.ROW - 1, ball.COLL - 1].gameObject.transform.position, Quaternion.identity);
                Balls[ball.ROW - 1, ball.COLL - 1].gameObject.Recycle();
                Balls[ball.ROW - 1, ball.COLL - 1] = null;
            }
            if (ball.ROW + 1 < NumRow && ball.COLL > 0 && Balls[ball.ROW + 1, ball.COLL - 1] != null)
            {
                Instantiate(BrustFile, Balls[ball.ROW + 1, ball.COLL - 1].gameObject.transform.position, Quaternion.identity);
                Balls[ball.ROW + 1, ball.COLL - 1].gameObject.Recycle();
                Balls[ball.ROW + 1, ball.COLL - 1] = null;
            }
        }
        else
        {
            if (ball.ROW > StartRow && ball.COLL + 1 < NumColl && Balls[ball.ROW - 1, ball.COLL + 1] != null)
            {
                Instantiate(BrustFile, Balls[ball.ROW - 1, ball.COLL + 1].gameObject.transform.position, Quaternion.identity);
                Balls[ball.ROW - 1, ball.COLL + 1].gameObject.Recycle();
                Balls[ball.ROW - 1, ball.COLL + 1] = null;
            }
            if (ball.ROW + 1 < NumRow && ball.COLL + 1 < NumColl && Balls[ball.ROW + 1, ball.COLL + 1] != null)
            {
                Instantiate(BrustFile, Balls[ball.ROW + 1, ball.COLL + 1].gameObject.transform.position, Quaternion.identity);
                Balls[ball.ROW + 1, ball.COLL + 1].gameObject.Recycle();
                Balls[ball.ROW + 1, ball.COLL + 1] = null;
            }
        }
        // The centre cell is cleared last and only if it still holds a ball.
        if (Balls[ball.ROW, ball.COLL] != null)
        {
            Instantiate(BrustFile, Balls[ball.ROW, ball.COLL].gameObject.transform.position, Quaternion.identity);
            Balls[ball.ROW, ball.COLL].gameObject.Recycle();
            Balls[ball.ROW, ball.COLL] = null;
        }
        CheckBallEatBonus();
    }

    /// <summary>
    /// check cong lửa
    /// </summary>
    /// <param name="ball"></param>
    public void CheckEatBonusBallLua(BallScript ball)
    {
        // Clears the ball's whole column from row 0 down, regardless of StartRow.
        for (int i = 0; i < NumRow; i++)
        {
            if (Balls[i, ball.COLL] != null)
            {
                Instantiate(BrustFile, Balls[i, ball.COLL].gameObject.transform.position, Quaternion.identity);
                Balls[i, ball.COLL].gameObject.Recycle();
                Balls[i, ball.COLL] = null;
            }
        }
        CheckBallEatBonus();
    }

    /// <summary>
    /// Drops unattached balls like CheckEat, but with gravity 2 and a weaker random push of up to
    /// 100 per axis, then runs the same out-of-shots loss test.
    /// </summary>
    public void CheckBallEatBonus()
    {
        CheckBallNoDown();
        int numBallEatBonus = 0;
        for (int i = StartRow; i < NumRow; i++)
        {
            for (int j = 0; j < NumColl; j++)
            {
                if (Balls[i, j] != null && !_ballsNoDown.Contains(Balls[i, j]))
                {
                    numBallEatBonus++;
                    GameObject obj = Balls[i, j].gameObject;
                    Balls[i, j] = null;
                    obj.name = "Down";
                    obj.GetComponent<Rigidbody2D>().isKinematic = false;
                    obj.GetComponent<Rigidbody2D>().gravityScale = 2;
                    obj.GetComponent<Rigidbody2D>().AddForce(new Vector3(Random.RandomRange(-100, 100), Random.RandomRange(-100, 100), 0));
                    obj.GetComponent<CircleCollider2D>().isTrigger = false;
                    obj.layer = LayerMask.NameToLayer("Ball2");
                }
            }
        }
        bool isgameover = true;
        for (int numcoll = 0; numcoll < NumColl; numcoll++)
        {
            if (Balls[0, numcoll] != null)
            {
                isgameover = false;
                break;
            }
        }
        if (!isgameover && NumberCountFire < 1)
        {
            GameOver();
        }
    }

    public void CheckEatBonusBallSet(BallScript ball)
    {
        // Effects are spawned before the row is cleared, and the row's balls are recycled without
        // a burst effect.
        CreateBonusSet(ball);

        for (int i = 0; i < NumColl; i++)
        {
            if (Balls[ball.ROW, i] != null)
            {
                Balls[ball.ROW, i].gameObject.Recycle();
                Balls[ball.ROW, i] = null;
            }
        }
        CheckBallEatBonus();
    }

    void CreateBonusSet(BallScript ball)
    {
        Vector2 pos;
        // i runs to NumColl inclusive, so 12 effects are placed at even-row spacing, the last one
        // width past column 10.
        for (int i = 0; i <= NumColl; i++)
        {
            pos.x = i * BallWidth;
            // Row height stays aligned with the moving grid because InitPos.y is refreshed from
            // May each frame.
            pos.y = -ball.ROW * BallHeight;
            GameObject obj = Instantiate(ThunderLine, pos + InitPos, Quaternion.identity);
            Destroy(obj, .7f);
        }
    }

    public void CreateEffectBall(Transform tran)
    {
        EffecBall.Spawn(tran.position, Quaternion.identity);
    }

    /// <summary>
    /// Hàm kiểm tra bóng rờơi
    /// </summary>
    void CheckBallNoDown()
    {
        // Rebuilds the attached set and the per-ID counts; only the first NumTypeBall entries are
        // zeroed, IDs 0 to 5 with the value set in Start.
        _ballsNoDown.Clear();

        for (int i = 0; i < NumTypeBall; i++)
        {
            TypeBallCount[i] = 0;
        }
        for (int i = 0; i < NumColl; i++)
        {
            if (Balls[0, i] != null)
            {
                TypeBallCount[Balls[0, i].ID]++;
                _ballsNoDown.Add(Balls[0, i]);
                CheckNoDown(Balls[0, i]);
            }
        }
        if (_ballsNoDown.Count > 0)
        {
            // A loaded ball whose colour no longer appears among attached balls is rerolled from
            // the counts just rebuilt.
            if (TypeBallCount[_firstBall.ID] == 0)
            {
                _firstBall.ID = GetTypeBall();
                _firstBall.SetId(_firstBall.ID, 0, 0);
            }
            if (TypeBallCount[_secondBall.ID] == 0)
            {
                _secondBall.ID = GetTypeBall();
                _secondBall.SetId(_secondBall.ID, 0, 0);

            }
        }
        else
        {
            // No ball in row 0 means the board is clear: stop descent and play, reset stars, save
            // the best score, spend leftover shots after one second, and set isWin so Update runs
            // the tally.
            IsMoveDown = false;
            _isPlaying = false;
            starLevel = 0;
            if (ScoreGame > HightScore)
            {
                HightScore = ScoreGame;
                List<int> list = LevelControl.GetListScore();
                list[GameLevel-1] = HightScore;
                LevelControl.SetListScore(list);
            }
            if (NumberCountFire > 0)
            {
                // Invoke finds the method by its string name, so renaming BonusBallAffterWin
                // breaks this call without a compile error.
                Invoke("BonusBallAffterWin", 1f);
            }
            isWin=true;
        }
    }

    /// <summary>
    /// Each leftover shot is spawned at _firePos, sent along the last aim at speed 12, and made a
    /// falling Ball2 body at once, so it never joins the grid. Zeroing the budget lets Update call
    /// ShowWin.
    /// </summary>
    public void BonusBallAffterWin()
    {
        for (int i = 0; i < NumberCountFire; i++)
        {
            BallScript ball = GetBall(_firePos);
             _moveDirect.x = Mathf.Cos((_directAngle.z + 90) * Mathf.Deg2Rad);
            _moveDirect.y = Mathf.Sin((_directAngle.z + 90) * Mathf.Deg2Rad);
            _moveDirect *= 12;
            ball.gameObject.GetComponent<Rigidbody2D>().velocity = _moveDirect;
            ball.gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
            ball.gameObject.GetComponent<CircleCollider2D>().enabled = true;
            ball.gameObject.name = "Down";
            ball.gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
            ball.gameObject.GetComponent<Rigidbody2D>().gravityScale = 1;
            ball.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector3(Random.RandomRange(-300, 300), Random.RandomRange(-300, 300), 0));
            ball.gameObject.GetComponent<CircleCollider2D>().isTrigger = false;
            ball.gameObject.layer = LayerMask.NameToLayer("Ball2");
        }
        NumberCountFire = 0;
    }

    public void ShowWin()
    {

        if (ManagerSound.Ins != null)
            ManagerSound.Ins.PlaySoundWin();
        ManagerTopBar.Ins.ShowWin(starLevel);
        // Clearing isWin stops Update from tallying and showing the win again.
        isWin=false;
        

    }

    public void GameOver()
    {
        // Clears both flags it tests, so the body runs at most once per play.
        if (IsMoveDown && _isPlaying)
        {
            IsMoveDown = false;
            _isPlaying = false;
            if (ManagerTopBar.Ins != null)
            {
                ManagerTopBar.Ins.ShowGameOver();
            }

            if (ManagerSound.Ins != null)
                ManagerSound.Ins.PlaySoundGameOver();
        }
    }

    /// <summary>
    /// Recursive walk of every ball connected to the start ball, counting each by ID; the Contains
    /// checks on a List are linear, so cost grows with the square of the attached count.
    /// </summary>
    private void CheckNoDown(BallScript ball)
    {
        if (ball.COLL + 1 < NumColl && Balls[ball.ROW, ball.COLL + 1] != null && !_ballsNoDown.Contains(Balls[ball.ROW, ball.COLL + 1]))
        {
            TypeBallCount[Balls[ball.ROW, ball.COLL + 1].ID]++;
            _ballsNoDown.Add(Balls[ball.ROW, ball.COLL + 1]);
            CheckNoDown(Balls[ball.ROW, ball.COLL + 1]);
        }
        if (ball.COLL > 0 && Balls[ball.ROW, ball.COLL - 1] != null && !_ballsNoDown.Contains(Balls[ball.ROW, ball.COLL - 1]))
        {
            TypeBallCount[Balls[ball.ROW, ball.COLL - 1].ID]++;
            _ballsNoDown.Add(Balls[ball.ROW, ball.COLL - 1]);
            CheckNoDown(Balls[ball.ROW, ball.COLL - 1]);
        }
        if (ball.ROW > 0 && Balls[ball.ROW - 1, ball.COLL] != null && !_ballsNoDown.Contains(Balls[ball.ROW - 1, ball.COLL]))
        {
            TypeBallCount[Balls[ball.ROW - 1, ball.COLL].ID]++;
            _ballsNoDown.Add(Balls[ball.ROW - 1, ball.COLL]);
            CheckNoDown(Balls[ball.ROW - 1, ball.COLL]);
        }
        if (ball.ROW + 1 < NumRow && Balls[ball.ROW + 1, ball.COLL] != null && !_ballsNoDown.Contains(Balls[ball.ROW + 1, ball.COLL]))
        {
            TypeBallCount[Balls[ball.ROW + 1, ball.COLL].ID]++;
            _ballsNoDown.Add(Balls[ball.ROW + 1, ball.COLL]);
            CheckNoDown(Balls[ball.ROW + 1, ball.COLL]);
        }
        if (!ball.IsOddRow)
        {
            if (ball.ROW > StartRow && ball.COLL > 0 && Balls[ball.ROW - 1, ball.COLL - 1] != null && !_ballsNoDown.Contains(Balls[ball.ROW - 1, ball.COLL - 1]))
            {
                TypeBallCount[Balls[ball.ROW - 1, ball.COLL - 1].ID]++;
                _ballsNoDown.Add(Balls[ball.ROW - 1, ball.COLL - 1]);
                CheckNoDown(Balls[ball.ROW - 1, ball.COLL - 1]);
            }
            if (ball.ROW + 1 < NumRow && ball.COLL > 0 && Balls[ball.ROW + 1, ball.COLL - 1] != null && !_ballsNoDown.Contains(Balls[ball.ROW + 1, ball.COLL - 1]))
            {
                TypeBallCount[Balls[ball.ROW + 1, ball.COLL - 1].ID]++;
                _ballsNoDown.Add(Balls[ball.ROW + 1, ball.COLL - 1]);
                CheckNoDown(Balls[ball.ROW + 1, ball.COLL - 1]);
            }
        }
        else
        {
            if (ball.ROW > StartRow && ball.COLL + 1 < NumColl && Balls[ball.ROW - 1, ball.COLL + 1] != null && !_ballsNoDown.Contains(Balls[ball.ROW - 1, ball.COLL + 1]))
            {
                TypeBallCount[Balls[ball.ROW - 1, ball.COLL + 1].ID]++;
                _ballsNoDown.Add(Balls[ball.ROW - 1, ball.COLL + 1]);
                CheckNoDown(Balls[ball.ROW - 1, ball.COLL + 1]);
            }
            if (ball.ROW + 1 < NumRow && ball.COLL + 1 < NumColl && Balls[ball.ROW + 1, ball.COLL + 1] != null && !_ballsNoDown.Contains(Balls[ball.ROW + 1, ball.COLL + 1]))
            {
                TypeBallCount[Balls[ball.ROW + 1, ball.COLL + 1].ID]++;
                _ballsNoDown.Add(Balls[ball.ROW + 1, ball.COLL + 1]);
                CheckNoDown(Balls[ball.ROW + 1, ball.COLL + 1]);
            }
        }
    }

    /// <summary>
    /// Same neighbour pattern as CheckNoDown but follows only balls with the start ball's ID,
    /// collecting them in _ballsRemove; rows above StartRow are not entered.
    /// </summary>
    void Check(BallScript ball)
    {
        if (ball.COLL + 1 < NumColl && Balls[ball.ROW, ball.COLL + 1] != null && Balls[ball.ROW, ball.COLL + 1].ID == ball.ID && !_ballsRemove.Contains(Balls[ball.ROW, ball.COLL + 1]))
        {
            _ballsRemove.Add(Balls[ball.ROW, ball.COLL + 1]);
            Check(Balls[ball.ROW, ball.COLL + 1]);
        }
        if (ball.COLL > 0 && Balls[ball.ROW, ball.COLL - 1] != null && Balls[ball.ROW, ball.COLL - 1].ID == ball.ID && !_ballsRemove.Contains(Balls[ball.ROW, ball.COLL - 1]))
        {
            _ballsRemove.Add(Balls[ball.ROW, ball.COLL - 1]);
            Check(Balls[ball.ROW, ball.COLL - 1]);
        }
        if (ball.ROW > StartRow && Balls[ball.ROW - 1, ball.COLL] != null && Balls[ball.ROW - 1, ball.COLL].ID == ball.ID && !_ballsRemove.Contains(Balls[ball.ROW - 1, ball.COLL]))
        {
            _ballsRemove.Add(Balls[ball.ROW - 1, ball.COLL]);
            Check(Balls[ball.ROW - 1, ball.COLL]);
        }
        if (ball.ROW + 1 < NumRow && Balls[ball.ROW + 1, ball.COLL] != null && Balls[ball.ROW + 1, ball.COLL].ID == ball.ID && !_ballsRemove.Contains(Balls[ball.ROW + 1, ball.COLL]))
        {
            _ballsRemove.Add(Balls[ball.ROW + 1, ball.COLL]);
            Check(Balls[ball.ROW + 1, ball.COLL]);
        }
        if (!ball.IsOddRow)
        {
            if (ball.ROW > StartRow && ball.COLL > 0 && Balls[ball.ROW - 1, ball.COLL - 1] != null && Balls[ball.ROW - 1, ball.COLL - 1].ID == ball.ID && !_ballsRemove.Contains(Balls[ball.ROW - 1, ball.COLL - 1]))
            {
                _ballsRemove.Add(Balls[ball.ROW - 1, ball.COLL - 1]);
                Check(Balls[ball.ROW - 1, ball.COLL - 1]);
            }
            if (ball.ROW + 1 < NumRow && ball.COLL > 0 && Balls[ball.ROW + 1, ball.COLL - 1] != null && Balls[ball.ROW + 1, ball.COLL - 1].ID == ball.ID && !_ballsRemove.Contains(Balls[ball.ROW + 1, ball.COLL - 1]))
            {
                _ballsRemove.Add(Balls[ball.ROW + 1, ball.COLL - 1]);
                Check(Balls[ball.ROW + 1, ball.COLL - 1]);
            }
        }
        else
        {
            if (ball.ROW > StartRow && ball.COLL + 1 < NumColl && Balls[ball.ROW - 1, ball.COLL + 1] != null && Balls[ball.ROW - 1, ball.COLL + 1].ID == ball.ID && !_ballsRemove.Contains(Balls[ball.ROW - 1, ball.COLL + 1]))
            {
                _ballsRemove.Add(Balls[ball.ROW - 1, ball.COLL + 1]);
                Check(Balls[ball.ROW - 1, ball.COLL + 1]);
            }
            if (ball.ROW + 1 < NumRow && ball.COLL + 1 < NumColl && Balls[ball.ROW + 1, ball.COLL + 1] != null && Balls[ball.ROW + 1, ball.COLL + 1].ID == ball.ID && !_ballsRemove.Contains(Balls[ball.ROW + 1, ball.COLL + 1]))
            {
                _ballsRemove.Add(Balls[ball.ROW + 1, ball.COLL + 1]);
                Check(Balls[ball.ROW + 1, ball.COLL + 1]);
            }
        }
    }

    /// <summary>
    /// Init ball from Map
    /// </summary>
    /// <param name="mapId"></param>
    public void Read(int mapId = 0)
    {
        // Loads Resources/Map/map plus the level number; if no such asset exists nothing is placed
        // and the board stays empty.
        TextAsset _textAss = Resources.Load("Map/map" + mapId) as TextAsset;
        if (_textAss != null)
        {
            string content = _textAss.text;
            JSONNode n = JSON.Parse(content);
            JSONArray arrayMap = n["layers"][0]["data"].AsArray;
            Vector2 pos;
            int val;
            for (int i = StartRow; i < NumRow; i++)
            {
                for (int j = 0; j < NumColl; j++)
                {
                    // Entries are row-major: with StartRow 0, row 2 column 4 reads index 2 * 11 +
                    // 4 = 26, and that ball lands at (4 * BallWidth, -2 * BallHeight) plus
                    // InitPos. Values of zero or less leave the cell empty.
                    val = System.Convert.ToInt32((string)arrayMap[(i - StartRow) * NumColl + j]);
                    if (val > 0)
                    {
                        if (i % 2 == 0)
                        {
                            pos.x = j * BallWidth;
                        }
                        else
                        {
                            pos.x = j * BallWidth + BallWidth / 2;
                        }
                        pos.y = -i * BallHeight;
                        Balls[i, j] = GetBall(pos + InitPos);
                        Balls[i, j].IsOddRow = !(i % 2 == 0);

                        // Map values are 1-based, so a value of 1 becomes ball ID 0.
                        Balls[i, j].SetId(val - 1, i, j);
                        Balls[i, j].GetComponent<CircleCollider2D>().enabled = true;

                        TypeBallCount[val - 1]++;
                        ScoreLevel += 10;
                    }
                }
            }
        }
    }

    BallScript GetBall(Vector3 pos)
    {
        // Takes an instance from the object pool rather than creating one each time.
        return BallPrefab.Spawn(pos, Quaternion.identity).GetComponent<BallScript>();
    }

    void GetAllValueBall(int numTypeBall)
    {
        // Only 3, 5 and 6 fill the list with IDs 0 to n-1; any other count leaves it empty.
        LsNumBall = new List<int>();
        switch (numTypeBall)
        {
            case 3:
                LsNumBall.Add(0);
                LsNumBall.Add(1);
                LsNumBall.Add(2);
                break;
            case 5:
                LsNumBall.Add(0);
                LsNumBall.Add(1);
                LsNumBall.Add(2);
                LsNumBall.Add(3);
                LsNumBall.Add(4);
                break;
            case 6:
                LsNumBall.Add(0);
                LsNumBall.Add(1);
                LsNumBall.Add(2);
                LsNumBall.Add(3);
                LsNumBall.Add(4);
                LsNumBall.Add(5);
                break;
        }
    }
    

    int GetTypeBall()
    {
        // The int Range excludes its upper bound, so the draw covers every index of LsNumBall. The
        // loop redraws until it hits an ID with a nonzero TypeBallCount, so at least one listed ID
        // must have a ball on the board.
        int index = UnityEngine.Random.Range(0, LsNumBall.Count);
        index = LsNumBall[index];
        while (TypeBallCount[index] == 0)
        {
            index = UnityEngine.Random.Range(0, LsNumBall.Count);
            index = LsNumBall[index];
        }
        return index;
    }

}
