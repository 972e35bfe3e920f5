/*
 * Stores one ball's grid cell, type ID and remaining hits, and turns physics contacts into entries
 * in the shared ManagerController.Instance.Balls grid. If the FlyingBall hits the top edge,
 * SetMatrixPos takes a row-0 column from its x position. If it hits another ball, the contact
 * angle picks a neighbouring cell, CheckBall moves it off an occupied cell, and the ball is
 * stored, checked with CheckEat, and then damages an ID 7 or 8 target. Both paths clear FlyingBall
 * and IsMoving to end the shot. Clicks in IsBua mode, ID 6 triggers and JarLap contacts remove
 * balls.
 */
using DG.Tweening;
using UnityEngine;

public class BallScript : MonoBehaviour
{
    /// <summary>
    /// Indexes ManagerController.Instance.BallImgs for the sprite. ID 6 makes the collider a
    /// trigger, IDs 7 and 8 carry hit counts, and ID 10 takes on the ID of the ball it meets.
    /// </summary>
    public int ID;
    /// <summary>
    /// ROW and COLL index ManagerController.Instance.Balls, with row 0 at the top edge. SetName
    /// copies them into the object name.
    /// </summary>
    public int ROW;
    public int COLL;
    /// <summary>
    /// True when the row is shifted right by half a BallWidth, as SetMatrixPos shows. Up and down
    /// neighbours use different columns depending on this flag.
    /// </summary>
    public bool IsOddRow;
    /// <summary>
    /// Hits left before an ID 7 or 8 ball is removed. SetId sets 3 or 1, and CheckCollisionBonus
    /// takes one off per landing shot.
    /// </summary>
    public int NumCollision;
    /// <summary>
    /// Effect prefab that DeleteBall2 spawns at the ball's position.
    /// </summary>
    public GameObject Normal;

    private void OnMouseDown()
    {
        // In IsBua mode, a click on any ball except _firstBall and _secondBall clears its grid
        // cell before recycling it, ends the mode, and reruns CheckBallEatBonus.
        if (ManagerController.Instance.IsBua && gameObject != ManagerController.Instance._firstBall.gameObject && gameObject != ManagerController.Instance._secondBall.gameObject)
        {
            ManagerController.Instance.Balls[ROW, COLL] = null;
            ManagerController.Instance.IsBua = false;
            ManagerBallBonus.Ins.EnabledBua();
            gameObject.Recycle();
            ManagerController.Instance.CheckBallEatBonus();
            print("Hieu ung xoa bóng bonus bua");
        }
    }

    /// <summary>
    /// A ball that touches a trigger ball with ID 6 removes it, then rechecks the grid.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        BallScript ball = other.transform.GetComponent<BallScript>();
        if (ball != null)
        {
            if (ball.ID == 6)
            {
                ManagerController.Instance.Balls[ball.ROW, ball.COLL] = null;
                ball.gameObject.Recycle();
                // Runs after the cell is set to null, so the gap is already in the grid when
                // DropLooseBalls reads it.
                ManagerController.Instance.DropLooseBalls();
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        // The top-edge and ball-contact cases only act while this is the FlyingBall, so bumped
        // resting balls ignore them. JarLap acts in any state.
        if (coll.collider.tag == "Top" && ManagerController.Instance.FlyingBall == this)
        {
            // The ball is stopped and made kinematic before the snap, so physics cannot move it
            // off the snapped spot.
            transform.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            GetComponent<Rigidbody2D>().isKinematic = true;
            ManagerController.Instance.IsMoving = false;
            SetMatrixPos();
            // SetMatrixPos has to run first to set ROW and COLL before the ball is stored.
            ManagerController.Instance.Balls[ROW, COLL] = this;
            ManagerController.Instance.FlyingBall = null;
            ManagerController.Instance.CheckEat(this);
        }
        else if (coll.collider.tag == "Ball" && ManagerController.Instance.FlyingBall == this)
        {
            BallScript obj = coll.transform.GetComponent<BallScript>();
            transform.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            ManagerController.Instance.FlyingBall = null;
            GetComponent<Rigidbody2D>().isKinematic = true;
            // A shot ID 10 becomes the struck ball's ID, and a struck ID 10 becomes the shooter's
            // ID. For example, a 10 that hits a 3 becomes a 3. If both are 10, both stay 10.
            if (ID == 10)
            {
                SetBall(obj.ID);
            }
            if (obj.ID == 10)
            {
                obj.SetBall(ID);
            }
            float callAngle = coll.transform.CallAngle(transform.position);
            Debug.Log(callAngle, transform.gameObject);
            // Negative angles are wrapped, so -45 becomes 315. The six 60-degree sectors below
            // each map to one hex neighbour and one Directs offset.
            if (callAngle < 0f)
            {
                callAngle += 360f;
            }
            if (callAngle >= 30f && callAngle < 90f)
            {
                ROW = obj.ROW - 1;
                // In an up or down row, the neighbour's column depends on the struck ball's row
                // parity. For example, a ball at column 4 in an odd row hit at 60 degrees sends
                // the new ball to the row above, column 5.
                if (obj.IsOddRow)
                {
                    COLL = obj.COLL + 1;
                }
                else
                {
                    COLL = obj.COLL;
                }
                IsOddRow = !obj.IsOddRow;
                transform.DOMove(ManagerController.Instance.Directs[1] + (Vector2)coll.transform.position, 0.01f);
                transform.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            }
            if (callAngle >= 90f && callAngle < 150f)
            {
                ROW = obj.ROW - 1;
                if (obj.IsOddRow)
                {
                    COLL = obj.COLL;
                }
                else
                {
                    COLL = obj.COLL - 1;
                }
                IsOddRow = !obj.IsOddRow;
                transform.DOMove(ManagerController.Instance.Directs[2] + (Vector2)coll.transform.position, 0.01f);
                transform.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            }
            else if (callAngle >= 150f && callAngle < 210f)
            {
                // At column 0 there is no left cell, so the ball takes column 0 of the row below
                // instead. That row's parity picks Directs[4] or Directs[5].
                if (obj.COLL > 0)
                {
                    ROW = obj.ROW;
                    COLL = obj.COLL - 1;
                    IsOddRow = obj.IsOddRow;
                    transform.DOMove(ManagerController.Instance.Directs[3] + (Vector2)coll.transform.position, 0.01f);
                }
                else
                {
                    ROW = obj.ROW + 1;
                    COLL = 0;
                    IsOddRow = !obj.IsOddRow;
                    if (!IsOddRow)
                    {
                        transform.DOMove(ManagerController.Instance.Directs[4] + (Vector2)coll.transform.position, 0.01f);
                    }
                    else
                    {
                        transform.DOMove(ManagerController.Instance.Directs[5] + (Vector2)coll.transform.position, 0.01f);
                    }
                }
            }
            else if (callAngle >= 210f && callAngle < 270f)
            {
                if (obj.COLL > 0)
                {
                    ROW = obj.ROW + 1;
                    if (obj.IsOddRow)
                    {
                        COLL = obj.COLL;
                    }
                    else
                    {
                        COLL = obj.COLL - 1;
                    }
                    IsOddRow = !obj.IsOddRow;
                    transform.DOMove(ManagerController.Instance.Directs[4] + (Vector2)coll.transform.position, 0.01f);
                }
                else
                {
                    ROW = obj.ROW + 1;
                    if (obj.IsOddRow)
                    {
                        COLL = obj.COLL;
                    }
                    else
                    {
                        COLL = 0;
                    }
                    IsOddRow = !obj.IsOddRow;
                    if (!IsOddRow)
                    {
                        transform.DOMove(ManagerController.Instance.Directs[4] + (Vector2)coll.transform.position, 0.01f);
                    }
                    else
                    {
                        transform.DOMove(ManagerController.Instance.Directs[5] + (Vector2)coll.transform.position, 0.01f);
                    }
                }
            }
            else if (callAngle >= 270f && callAngle < 330f)
            {
                // Column 10 is the last column that CheckBall allows. A struck ball already at
                // column 10 sends right-side hits into the row below.
                if (obj.COLL < 10)
                {
                    ROW = obj.ROW + 1;
                    if (obj.IsOddRow)
                    {
                        COLL = obj.COLL + 1;
                    }
                    else
                    {
                        COLL = obj.COLL;
                    }
                    IsOddRow = !obj.IsOddRow;
                    transform.DOMove(ManagerController.Instance.Directs[5] + (Vector2)coll.transform.position, 0.01f);
                }
                else
                {
                    ROW = obj.ROW + 1;
                    if (obj.IsOddRow)
                    {
                        COLL = 10;
                    }
                    else
                    {
                        COLL = obj.COLL;
                    }
                    IsOddRow = !obj.IsOddRow;
                    if (!IsOddRow)
                    {
                        transform.DOMove(ManagerController.Instance.Directs[4] + (Vector2)coll.transform.position, 0.01f);
                    }
                    else
                    {
                        transform.DOMove(ManagerController.Instance.Directs[5] + (Vector2)coll.transform.position, 0.01f);
                    }
                }
            }
            else if ((callAngle >= 0f && callAngle < 30f) || (callAngle >= 330f && callAngle < 360f))
            {
                if (obj.COLL < 10)
                {
                    ROW = obj.ROW;
                    COLL = obj.COLL + 1;
                    IsOddRow = obj.IsOddRow;
                    transform.DOMove(ManagerController.Instance.Directs[0] + (Vector2)coll.transform.position, 0.01f);
                }
                else
                {
                    ROW = obj.ROW + 1;
                    COLL = 10;
                    IsOddRow = !obj.IsOddRow;
                    if (!IsOddRow)
                    {
                        transform.DOMove(ManagerController.Instance.Directs[4] + (Vector2)coll.transform.position, 0.01f);
                    }
                    else
                    {
                        transform.DOMove(ManagerController.Instance.Directs[5] + (Vector2)coll.transform.position, 0.01f);
                    }
                }
            }
            // CheckBall may move the chosen cell. SetName runs after it so the name shows the
            // final cell.
            CheckBall(coll);
            SetName();
            // If the cell is still taken, the occupant is recycled and replaced, so this ball is
            // the cell's only entry.
            if (ManagerController.Instance.Balls[ROW, COLL] == null)
            {
                ManagerController.Instance.Balls[ROW, COLL] = this;
            }
            else
            {
                ManagerController.Instance.Balls[ROW, COLL].gameObject.Recycle();
                ManagerController.Instance.Balls[ROW, COLL] = this;
            }
            // CheckEat runs with the ball already stored. The bonus hit on ID 7 or 8 is counted
            // after that.
            ManagerController.Instance.CheckEat(this);
            ManagerController.Instance.IsMoving = false;
            CheckCollisionBonus(obj);
        }
        else if (coll.collider.tag == "JarLap")
        {
            Invoke("JarDeleteBall", 0.2f);
        }
    }

    /// <summary>
    /// Tries, in order, the left, right, lower, lower-left and lower-right cells. The ball tweens
    /// by the matching Directs offset from the occupant into the first empty cell. For example, a
    /// ball landing on a taken [3,5] with [3,4] empty moves to [3,4]. If no cell is free, the
    /// occupant is recycled and this ball keeps the cell. Sideways checks stay within columns 0 to
    /// 10.
    /// </summary>
    private void CheckBall(Collision2D coll)
    {
        if (ManagerController.Instance.Balls[ROW, COLL] != null)
        {
            print("Doi lại bóng");
            if (COLL - 1 >= 0 && ManagerController.Instance.Balls[ROW, COLL - 1] == null)
            {
                transform.DOMove(ManagerController.Instance.Directs[3] + (Vector2)ManagerController.Instance.Balls[ROW, COLL].transform.position, 0.01f);
                COLL--;
            }
            else if (COLL + 1 <= 10 && ManagerController.Instance.Balls[ROW, COLL + 1] == null)
            {
                transform.DOMove(ManagerController.Instance.Directs[0] + (Vector2)ManagerController.Instance.Balls[ROW, COLL].transform.position, 0.01f);
                COLL++;
            }
            else if (ManagerController.Instance.Balls[ROW + 1, COLL] == null)
            {
                transform.DOMove(ManagerController.Instance.Directs[4] + (Vector2)ManagerController.Instance.Balls[ROW, COLL].transform.position, 0.01f);
                ROW++;
            }
            else if (COLL - 1 >= 0 && ManagerController.Instance.Balls[ROW + 1, COLL - 1] == null)
            {
                transform.DOMove(ManagerController.Instance.Directs[4] + (Vector2)ManagerController.Instance.Balls[ROW, COLL].transform.position, 0.01f);
                ROW++;
                COLL--;
            }
            else if (COLL + 1 <= 10 && ManagerController.Instance.Balls[ROW + 1, COLL + 1] == null)
            {
                transform.DOMove(ManagerController.Instance.Directs[5] + (Vector2)ManagerController.Instance.Balls[ROW, COLL].transform.position, 0.01f);
                ROW++;
                COLL++;
            }
            else
            {
                ManagerController.Instance.Balls[ROW, COLL].gameObject.Recycle();
            }
        }
    }

    /// <summary>
    /// Called by name through Invoke, 0.2 seconds after a JarLap contact.
    /// </summary>
    public void JarDeleteBall()
    {
        gameObject.Recycle();
    }

    public void DeleteBall2()
    {
        // Does nothing unless ManagerController.Instance exists. Otherwise it adds 50 points and
        // spawns Normal at the ball before recycling it.
        if (ManagerController.Instance)
        {
            ManagerController.Instance.ScoreGame += 50;
            Normal.Spawn().transform.position = transform.position;
            gameObject.Recycle();
        }
    }

    public void DeleteBall()
    {
        GetComponent<Animator>().enabled = false;
        gameObject.Recycle();
    }

    /// <summary>
    /// The column is x plus half the grid width, divided by BallWidth and truncated. Offset rows
    /// first take off another half width. For example, with NumColl 11, BallWidth 0.6 and x 0.1 in
    /// an even row: (0.1 + 3.3) / 0.6 = 5.67, so column 5.
    /// </summary>
    private void SetMatrixPos()
    {
        ROW = 0;
        IsOddRow = ManagerController.Instance.IsOddRow;
        if (!ManagerController.Instance.IsOddRow)
        {
            COLL = (int)((transform.position.x + ManagerController.NumColl * ManagerController.Instance.BallWidth / 2f) / ManagerController.Instance.BallWidth);
        }
        else
        {
            COLL = (int)((transform.position.x + ManagerController.NumColl * ManagerController.Instance.BallWidth / 2f - ManagerController.Instance.BallWidth / 2f) / ManagerController.Instance.BallWidth);
        }
        // If the cell is taken, the ball moves one column left, then right. If neither is free,
        // the occupant is recycled, and the caller overwrites its Balls entry.
        if (ManagerController.Instance.Balls[ROW, COLL] != null)
        {
            if (COLL > 0 && ManagerController.Instance.Balls[ROW, COLL - 1] == null)
            {
                COLL--;
            }
            else if (COLL + 1 < ManagerController.NumColl && ManagerController.Instance.Balls[ROW, COLL + 1] == null)
            {
                COLL++;
            }
            else
            {
                ManagerController.Instance.Balls[ROW, COLL].gameObject.Recycle();
            }
        }
        // pos starts at zero, so y comes only from InitPos, which is row 0. x is the column times
        // BallWidth, plus half a width in offset rows.
        Vector2 pos = Vector2.zero;
        if (!ManagerController.Instance.IsOddRow)
        {
            pos.x = COLL * ManagerController.Instance.BallWidth;
        }
        else
        {
            pos.x = COLL * ManagerController.Instance.BallWidth + ManagerController.Instance.BallWidth / 2f;
        }
        pos += ManagerController.Instance.InitPos;
        transform.position = pos;
    }

    /// <summary>
    /// Resets a ball for a cell. Layer, kinematic body, solid collider and zero gravity are set
    /// every time, so a reused object starts from the same physics state. ID 6 then becomes a
    /// trigger, which OnTriggerEnter2D relies on, and IDs 7 and 8 get 3 and 1 hits.
    /// </summary>
    public void SetId(int id, int row = 0, int coll = 0)
    {
        ROW = row;
        COLL = coll;
        ID = id;
        if (ManagerController.Instance != null)
        {
            GetComponent<SpriteRenderer>().sprite = ManagerController.Instance.BallImgs[id];
        }
        gameObject.layer = LayerMask.NameToLayer("Default");
        gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
        gameObject.GetComponent<CircleCollider2D>().isTrigger = false;
        gameObject.GetComponent<Rigidbody2D>().gravityScale = 0f;
        SetName();
        if (id == 6)
        {
            gameObject.GetComponent<CircleCollider2D>().isTrigger = true;
        }
        else if (id == 7)
        {
            NumCollision = 3;
        }
        else if (id == 8)
        {
            NumCollision = 1;
        }
    }

    public void SetName()
    {
        name = "Ball[" + ROW + "," + COLL + "]= " + ID;
    }

    /// <summary>
    /// Changes only the ID and sprite. Row, column and NumCollision stay as they were.
    /// </summary>
    private void SetBall(int id)
    {
        ID = id;
        if (ManagerController.Instance != null)
        {
            GetComponent<SpriteRenderer>().sprite = ManagerController.Instance.BallImgs[id];
        }
        print("Hieu ung doi mau bong");
    }

    /// <summary>
    /// Each shot landing next to an ID 7 or 8 ball costs it one hit. At zero hits its cell is
    /// cleared, an effect is made at its transform, the ball is recycled, and CheckBallEatBonus
    /// reruns. For example, an ID 7 ball is removed on the third hit.
    /// </summary>
    private void CheckCollisionBonus(BallScript obj)
    {
        if (obj.ID == 7 || obj.ID == 8)
        {
            obj.NumCollision--;
            if (obj.NumCollision < 1)
            {
                ManagerController.Instance.Balls[obj.ROW, obj.COLL] = null;
                ManagerController.Instance.CreateEffectBall(obj.transform);
                obj.gameObject.Recycle();
                ManagerController.Instance.CheckBallEatBonus();
            }
        }
    }
}
