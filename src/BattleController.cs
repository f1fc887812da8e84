/*
 * Runs a two-player match that ends after 240 seconds of play or when either player's dryness
 * reaches 2000, and the player with the higher dryness wins. FixedUpdate first checks for the end
 * and advances the countdown. Once play has begun, it also updates water state and dryness,
 * facing, posture, the dryness text and item spawns. Update reads keyboard input, but only after
 * the countdown. The movement code reads the flags that the fixed-step checks set, so the two
 * loops share that state. Items pass through the ItemBox components: the pickup scripts write
 * itemTaken, and this class spawns the effect and clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;



public class BattleController : MonoBehaviour
{
    private float horizontal1;
    private float vertical1;
    private float playerSpeed = 2.0f;
    /// <summary>
    /// Set every fixed step by checkStanding from the body's rotation. When this is false on land,
    /// KeyControls stops driving horizontal velocity.
    /// </summary>
    public bool isFacingUp1 = true;//上向きならtrue
    public bool isFacingUp2 = true;
    /// <summary>
    /// Seconds player 2 has held Comma, capped at 5. On release it scales the push force and is
    /// reset to zero.
    /// </summary>
    private float chargetime2;
    private float horizontal2;
    private float vertical2;
    /// <summary>
    /// checkFacing recomputes this from the sign of localScale.x, which KeyControls makes negative
    /// when the player moves right.
    /// </summary>
    private float facing1 = -1f;//右向きなら-1、左向きなら1
    private float facing2 = 1f;
    /// <summary>
    /// The dryness formula measures height from here, so the drying rate is zero exactly at the
    /// water surface.
    /// </summary>
    private float waterLevel = -3.9f;
    public bool is1InWater;
    /// <summary>
    /// Grace period in seconds after entering water. It is reset to 3 on entry and counted down
    /// while submerged; dryness decays only once it reaches zero.
    /// </summary>
    private float waterTimer1 = 3.0f;
    private float waterTimer2 = 3.0f;
    private float dryness2 = 0f;
    public bool is1Charge = false;
    public bool is1Flip = false;
    public bool is2InWater;
    private bool countdownStart;
    public bool is2Charge = false;
    public bool is2Flip = false;
    /// <summary>
    /// Full gravity scale for a player on land; entering water drops it to a fifth.
    /// </summary>
    private float gravity = 1.0f;
    [SerializeField] private Rigidbody2D rb1;
    [SerializeField] private Rigidbody2D rb2;
    [SerializeField] private GameObject Player1;
    [SerializeField] private GameObject Player2;
    [SerializeField] private Animator anim1;
    [SerializeField] private Animator anim2;
    [SerializeField] private Text text;
    [SerializeField] private Text drypower1;
    [SerializeField] private Text drypower2;
    [SerializeField] private Text WHAW;
    [SerializeField] private GameObject item1;
    [SerializeField] private GameObject item2;
    [SerializeField] private GameObject itemPrefab2;
    [SerializeField] private GameObject itemPrefab3;
    [SerializeField] private Sprite turtle1;
    [SerializeField] private Sprite turtle2;
    [SerializeField] private Sprite turtle3;
    /// <summary>
    /// False during the countdown and after the match ends. It gates input and every per-step game
    /// check except the end check and the countdown.
    /// </summary>
    private bool gameStarted = false;
    /// <summary>
    /// Starts at −3 so the first three seconds are the countdown. Play begins at 0, the match ends
    /// at 240, and item spawns key on whole seconds of this value.
    /// </summary>
    private float timer = -3;
    public Material material1;
    public Material material2;
    /// <summary>
    /// Same as chargetime2, for player 1 and the G key.
    /// </summary>
    private float chargetime1;
    /// <summary>
    /// Dryness runs upward from 0, and 2000 ends the match; the same rules hold for dryness2. It
    /// grows above water, shrinks in water, and sets the material's _Sat to 0.8 + dryness × 0.001.
    /// </summary>
    private float dryness1;
    /// <summary>
    /// Static so it survives the scene load and ResultController can read it; winnerCheck sets it
    /// whenever a match ends.
    /// </summary>
    public static string winner = "";//ResultControllerへパス
    /// <summary>
    /// The 0 case is rewritten to −1 so the value can multiply the spawn x position.
    /// </summary>
    private float LR;//出現するアイテムボックスの左右(左は0)
    private float OT;//出現するアイテムボックスのタイプ（亀追加が0）
    /// <summary>
    /// The last spawned pickup. Unity's == reports a destroyed object as null, which lets the next
    /// spawn happen after this one is taken.
    /// </summary>
    private GameObject item;
    private GameObject itemPrefab;
    /// <summary>
    /// Recomputed every step; true only while the whole-second part of timer is 9, 29, 59, 79 or
    /// 99.
    /// </summary>
    private bool itemGenerated;
    /// <summary>
    /// Found by name in Start; its itemTaken tells which item player 1 holds.
    /// </summary>
    private ItemBoxController1 IBC1;
    private ItemBoxController2 IBC2;

    // Start is called before the first frame update
    void Start()
    {

        // Equals 0.8 + dryness × 0.001 at zero dryness, the same formula waterCheck keeps writing.
        material1.SetFloat("_Sat", 0.8f);
        material2.SetFloat("_Sat", 0.8f);
        // Mirror-image start points. y −1.23 is above waterLevel, so both players start on the
        // drying side.
        Player1.transform.position = new Vector2(-4.53f, -1.23f);
        Player2.transform.position = new Vector2(4.53f, -1.23f);
        Player1.SetActive(true); 
        Player2.SetActive(true);
        countdownStart = true;
        // Both lookups need active objects named ItemBox1 and ItemBox2 in the scene, each carrying
        // the matching component.
        IBC1 = GameObject.Find("ItemBox1").GetComponent<ItemBoxController1>();
        IBC2 = GameObject.Find("ItemBox2").GetComponent<ItemBoxController2>();
    }

    // Update is called once per frame
    void Update()
    {
        // Input is read every rendered frame because GetKeyUp is true only during the frame the
        // key is released.
        if (gameStarted)
        {
            KeyControls();
        }
    }
    private void FixedUpdate()
    {   
        // The end check and the countdown run every step whatever gameStarted is; the other checks
        // run only during play.
        winnerCheck(); 
        timerCheck();
        if (gameStarted)
        {
            waterCheck();
            checkFacing();
            checkStanding();
            checkUI();
            itemGenerator();
        }
    }
    public void KeyControls(){
        // Player 1 uses the Horizontal1 and Vertical1 axes, player 2 the Horizontal and Vertical
        // axes. For key bindings GetAxisRaw gives −1, 0 or 1.
        horizontal1 = Input.GetAxisRaw("Horizontal1");
        horizontal2 = Input.GetAxisRaw("Horizontal");
        vertical1 = Input.GetAxisRaw("Vertical1");
        vertical2 = Input.GetAxisRaw("Vertical");

        //プレイヤー1の腹ばいでの移動(仰向けのときはホバークラフトみたいに動く)
        if(isFacingUp1 && !is1InWater){
            // On land and right way up, horizontal velocity is set directly (2 units/s, or 0.5
            // while charging) and vertical velocity is kept. On land the other way up no branch
            // runs, so physics alone moves the body.
            if(!is1Charge){
                rb1.velocity = new Vector2(horizontal1 * playerSpeed, rb1.velocity.y);
            }
            else if(is1Charge){
                rb1.velocity = new Vector2(horizontal1 * playerSpeed * 0.25f, rb1.velocity.y);
        }
        }
        else if(is1InWater){
            if(!is1Charge){
                // In water, vertical input adds to vertical velocity rather than setting it. Each
                // frame adds input × 0.1 (0.025 while charging), so holding up for 10 frames adds
                // 1 unit/s.
                rb1.velocity = new Vector2(horizontal1 * playerSpeed, vertical1 * playerSpeed * 0.05f + rb1.velocity.y);
            }
            else if(is1Charge){
                rb1.velocity = new Vector2(horizontal1 * playerSpeed * 0.25f, vertical1 * playerSpeed * 0.0125f + rb1.velocity.y);
            }
        }

        //プレイヤー1の移動方向によってスプライトをフリップする
        if (horizontal1 > 0)
        {
            // A negative x scale means facing right, and checkFacing turns this sign into facing1
            // on the next fixed step. With no input the last scale stays, so the facing is kept.
            Player1.transform.localScale = new Vector3(-0.45f, 0.45f, 1f);
            anim1.SetBool("walk", true);
        }
        else if (horizontal1 < 0)
        {
            Player1.transform.localScale = new Vector3(0.45f, 0.45f, 1f);
            anim1.SetBool("walk", true);
        }
        else
        {
            anim1.SetBool("walk", false);
        }

        //プレイヤー1の走り幅跳び(強)
        if(Input.GetKeyUp(KeyCode.G)){
            is1Charge = false;
            //前方にプレイヤー２がいれば押し出す
            if(Physics2D.OverlapCircleAll(new Vector2(Player1.transform.position.x + facing1 * -1f, Player1.transform.position.y), 1f).Length == 3){
                rb2.AddForce(new Vector2(facing1 * -2500f * chargetime1, 0));
            }
            chargetime1 = 0;
            anim1.SetBool("charge", false);
            
        }else if(Input.GetKey(KeyCode.G)){
            // The first held frame sets the charge flag and animation. Later frames only add time,
            // clamped to 5 seconds.
            if(!is1Charge){
                is1Charge = true;
                anim1.SetBool("charge", true);
            }
            if(chargetime1 < 5.0f){
                chargetime1 += Time.deltaTime;
            }else{
                chargetime1 = 5.0f;
            }
            
        }

        //プレイヤー１のアイテム使用
        if (Input.GetKey(KeyCode.H))
        {
            // facing is +1 when the x scale is negative (facing right) and −1 when it is positive,
            // the opposite sign of facing1.
            int facing = 1;
            Vector3 scale;
            Vector3 pos = Player1.transform.position;
            if (Player1.transform.localScale.x < 0f)
            {
        
                facing = 1;
            }
            else if (Player1.transform.localScale.x > 0f)
            {
                //プレイヤーが左向きならアイテムを左に出現させる
                facing = -1;
            }

            // Values other than 2 and 3 spawn nothing. Clearing itemTaken to 0 after a spawn means
            // holding H spawns only one copy.
            switch (IBC1.itemTaken)
            {
                case 2:
                    // Spawns 2 units ahead of the player and 2 above, with x scale multiplied by
                    // facing so the copy is flipped when the player faces left.
                    itemPrefab = Instantiate(itemPrefab2, new Vector3(pos.x + 2.0f * facing, pos.y + 2.0f, pos.z), Player1.transform.rotation); //クローンを生成（複製：オブジェクト①、②が生成される位置、生成される向きの順）
                    scale = itemPrefab.transform.localScale;
                    scale.x = scale.x * facing;
                    itemPrefab.transform.localScale = scale;
                    IBC1.itemTaken = 0; //アイテムを使えば取得状態をゼロにする
                    break;
                case 3:
                        // transform.right follows the player's rotation, not the sprite flip, so
                        // the spawn offset ignores facing; only the x scale is flipped.
                        itemPrefab = Instantiate(itemPrefab3, Player1.transform.position + Player1.transform.right, Player1.transform.rotation);
                        Debug.Log(Player1.transform.right);
                    scale = itemPrefab.transform.localScale;
                    scale.x = scale.x * facing;
                    itemPrefab.transform.localScale = scale;
                    IBC1.itemTaken = 0; //アイテムを使えば取得状態をゼロにする
                    break;
                default:
                    break;
            }

        } 
        
        //プレイヤー2の腹ばいでの移動(仰向けのときはホバークラフトみたいに動く)
        if (isFacingUp2 && !is2InWater)
        {
            // Player 2 works the same way as player 1, with Comma for the push and Period for
            // items.
            if (!is2Charge)
            {
                rb2.velocity = new Vector2(horizontal2 * playerSpeed, rb2.velocity.y);
            }
            else if (is2Charge)
            {
                rb2.velocity = new Vector2(horizontal2 * playerSpeed * 0.25f, rb2.velocity.y);
            }
        }
        else if (is2InWater)
        {
            if (!is2Charge)
            {
                rb2.velocity = new Vector2(horizontal2 * playerSpeed, vertical2 * playerSpeed * 0.05f + rb2.velocity.y);
            }
            else if (is2Charge)
            {
                rb2.velocity = new Vector2(horizontal2 * playerSpeed * 0.25f, vertical2 * playerSpeed * 0.0125f + rb2.velocity.y);
            }
        }

        //プレイヤー2の移動方向によってスプライトをフリップする
        if (horizontal2 > 0)
        {
            Player2.transform.localScale = new Vector3(-0.45f, 0.45f, 1f);
            anim2.SetBool("walk", true);
        }
        else if(horizontal2 < 0)
        {
            Player2.transform.localScale = new Vector3(0.45f, 0.45f, 1f);
            anim2.SetBool("walk", true);
        }
        else
        {
            anim2.SetBool("walk", false);
        }

        //プレイヤー2の走り幅跳び(強)
        if(Input.GetKeyUp(KeyCode.Comma)){
            is2Charge = false;
            //前方にプレイヤー１がいれば押し出す
            if(Physics2D.OverlapCircleAll(new Vector2(Player2.transform.position.x + facing2 * -1f, Player2.transform.position.y), 1f).Length == 3){
                rb1.AddForce(new Vector2(facing2 * -2500f * chargetime2, 0));
            }
            chargetime2 = 0;
            anim2.SetBool("charge", false);
            
        }else if(Input.GetKey(KeyCode.Comma)){
            if(!is2Charge){
                is2Charge = true;
                anim2.SetBool("charge", true);
            }   
            if(chargetime2 < 5.0f){
                chargetime2 += Time.deltaTime;
            }else{
                chargetime2 = 5.0f;
            }
            anim2.SetBool("charge", true);
        }

        //プレイヤー2のアイテム使用
        if (Input.GetKey(KeyCode.Period))
        {
            int facing = 1;
            Vector3 scale;
            Vector3 pos = Player2.transform.position;
            if (Player2.transform.localScale.x < 0f)
            {

                facing = 1;
            }
            else if (Player2.transform.localScale.x > 0f)
            {
                //プレイヤーが左向きならアイテムを左に出現させる
                facing = -1;
            }


            switch (IBC2.itemTaken)
            {
                case 2:
                    itemPrefab = Instantiate(itemPrefab2, new Vector3(pos.x + 2.0f * facing, pos.y + 2.0f, pos.z), Player2.transform.rotation); //クローンを生成（複製：オブジェクト①、②が生成される位置、生成される向きの順）
                    scale = itemPrefab.transform.localScale;
                    scale.x = scale.x * facing;
                    itemPrefab.transform.localScale = scale;
                    IBC2.itemTaken = 0; //アイテムを使えば取得状態をゼロにする
                    break;
                case 3:
                        itemPrefab = Instantiate(itemPrefab3, Player2.transform.position + Player2.transform.right, Player2.transform.rotation);
                        Debug.Log(Player2.transform.right);
                    scale = itemPrefab.transform.localScale;
                    scale.x = scale.x * facing;
                    itemPrefab.transform.localScale = scale;
                    IBC2.itemTaken = 0; //アイテムを使えば取得状態をゼロにする
                    break;
                default:
                    break;
            }





        }
    
    }
    
    //水中なら水中状態にさせる
    private void waterCheck()
    {
        // Each player switches between two states on is…InWater: the dry branch grows dryness, and
        // the wet branch counts down and then decays it.
        Vector2 player1pos = Player1.transform.position;
        Vector2 player2pos = Player2.transform.position;
        //プレイヤー１
        if (!is1InWater)
        {
            //水面の高さを下回っていれば
            if (player1pos.y <= waterLevel)
            {
                // On reaching waterLevel or below, gravity drops to a fifth, the grace timer
                // restarts and dryness is divided once by 1.08 (1000 becomes about 926).
                is1InWater = true;
                rb1.gravityScale = gravity * 0.2f;
                waterTimer1 = 3f;
                dryness1 /= 1.08f;
            }//そうでなければ
            else
            {
                is1InWater = false;
                rb1.gravityScale = gravity;
                //乾燥値の増減の計算
                float dryingRate = Mathf.Sin((player1pos.y - waterLevel) / (3.5f));
                    // Dryness is added only while below 2000, so one step can overshoot. The next
                    // step clamps it to 2000, and winnerCheck ends the match at 2000 either way.
                    if(dryness1 < 2000.0f)
                    {
                        dryness1 += dryingRate * 1.12f;
                    }
                    else
                    {
                        dryness1 = 2000.0f;
                    }

                // Saturation runs from 0.8 at zero dryness to 2.8 at 2000.
                material1.SetFloat("_Sat", 0.8f + dryness1 * 0.001f);
            }
        }
        else
        {
            if (player1pos.y <= waterLevel)
            {
                // Inside FixedUpdate, Time.deltaTime is the fixed step length, so this counts
                // seconds spent underwater.
                waterTimer1 -= Time.deltaTime;
                if (waterTimer1 <= 0)
                {
                    // After 3 seconds submerged, dryness shrinks by 0.1% per step.
                    dryness1 *= 0.999f;
                    
                }
            }else
            {
                // Gravity stays at 0.2 for this step; the dry branch restores full gravity on the
                // next step.
                is1InWater = false;
                rb1.gravityScale = 0.2f;
            }
        }

        //プレイヤー２
        if (!is2InWater)
        {
            if (player2pos.y <= waterLevel)
            {
                is2InWater = true;
                rb2.gravityScale = 0.2f;
                waterTimer2 = 3f;
                dryness2 /= 1.08f;
            }
            else
            {
                is2InWater = false;
                rb2.gravityScale = gravity;
                float dryingRate = Mathf.Sin((player2pos.y - waterLevel) / (3.5f));
                if (dryness2 < 2000.0f)
                {
                    dryness2 += dryingRate * 1.12f;
                }
                else
                {
                    dryness2 = 2000.0f;
                }

                material2.SetFloat("_Sat", 0.8f + dryness2 * 0.001f);
            }
        }
        else
        {
            if (player2pos.y <= waterLevel)
            {
                waterTimer2 -= Time.deltaTime;
                if (waterTimer2 <= 0)
                {
                    dryness2 *= 0.999f;
                }
            }
            else
            {
                is2InWater = false;
                rb2.gravityScale = 0.2f;
            }
        }
    }
    
    //プレイヤーが左右どちらを向いているか
    private void checkFacing()
    {
        // Scale x divided by its magnitude yields its sign; for example, −0.45 / 0.45 = −1 for a
        // player facing right.
        facing1 = Player1.transform.localScale.x / Mathf.Abs(Player1.transform.localScale.x);
        facing2 = Player2.transform.localScale.x / Mathf.Abs(Player2.transform.localScale.x);

    }

    //プレイヤーが仰向けか腹ばいか
    private void checkStanding()
    {
        // Rotation in degrees becomes a fraction of a turn in [0, 1), because the absolute value
        // is taken first. For example, −450° gives 1.25 and a fraction of 0.25.
        float p1rotation = Mathf.Abs(rb1.rotation / 360);
        float p1rot_int = Mathf.Floor(p1rotation);
        float p1rot_dec = p1rotation - p1rot_int;

        float p2rotation = Mathf.Abs(rb2.rotation / 360);
        float p2rot_int = Mathf.Floor(p2rotation);
        float p2rot_dec = p2rotation - p2rot_int;

        if (p1rot_dec <= (0.25) && p1rot_dec >= (-0.25))
        {
            // A fraction up to 0.25 or from 0.75 means within 90° of upright and counts as facing
            // up. For example, 100° gives 0.28, which counts as not facing up.
            isFacingUp1 = true;
        }
        else if (p1rot_dec <= (1.0) && p1rot_dec >= (0.75))
        {
            isFacingUp1 = true;
        }
        else if (p1rot_dec <= (-0.75) && p1rot_dec >= (-1.0))
        {
            isFacingUp1 = true;
        }
        else
        {
            isFacingUp1 = false;
        }

        if (p2rot_dec <= (0.25) && p2rot_dec >= (-0.25))
        {
            isFacingUp2 = true;
        }
        else if (p2rot_dec <= (1.0) && p2rot_dec >= (0.75))
        {
            isFacingUp2 = true;
        }
        else if (p2rot_dec <= (-0.75) && p2rot_dec >= (-1.0))
        {
            isFacingUp2 = true;
        }
        else
        {
            isFacingUp2 = false;
        }
    }
    
    private void checkUI()
    {
        // Kinematic mode is turned off each step during play, so the bodies respond to forces and
        // gravity.
        if (gameStarted)
        {
        rb1.isKinematic = false;
        rb2.isKinematic = false;
        }

        // Dryness 2000 is shown as 100%, with up to two decimals.
        drypower1.text = (dryness1 / 20).ToString("0.##") + "%";
        drypower2.text = (dryness2 / 20).ToString("0.##") + "%";
    }

    private void timerCheck()
    {
        timer += Time.deltaTime;
        if (countdownStart)
        {
            if (timer < 0f)
            {
                // Shows the seconds left, rounded up: timer −2.4 shows 3, and −0.5 shows 1.
                text.text = Mathf.Ceil(Mathf.Abs(timer)).ToString();
            }
            else
            {
                // From 0 on the text reads Dash! and play begins; this branch repeats every step
                // after that.
                text.text = "Dash!";
                gameStarted = true;
            }
        }
    }

    private void winnerCheck()
    {
        // Ends the match once timer reaches 240 or either dryness reaches 2000.
        if(timer >= 240 || dryness1 >= 2000.0f || dryness2 >= 2000.0f)
        {
            gameStarted = false;
            // Equal dryness, whatever its value, is a draw.
            if (dryness1 > dryness2)
            {
                winner = "Player1";
            }
            else if (dryness2 > dryness1)
            {
                winner = "Player2";
            }
            else
            {
                winner = "Draw";
            }
            // Loading the result scene replaces this scene, so this object stops running.
            SceneManager.LoadScene("ResultScene");
        }
    }

    private void itemGenerator()
    {
            if (item == null)
            {
                // A pickup can appear only when none spawned earlier still exists, during the
                // seconds listed; for example, timer 29.6 floors to 29. If the pickup is taken
                // within that same second, another one can appear.
                if (!itemGenerated && (Mathf.Floor(timer) == 9f || Mathf.Floor(timer) == 29f || Mathf.Floor(timer) == 59f || Mathf.Floor(timer) == 79f || Mathf.Floor(timer) == 99f))
                {
                    itemGenerated = true;
                }
                else
                {
                    itemGenerated = false;
                }
                // Also skips while any object named Item1(Clone) or Item2(Clone) exists.
                if (itemGenerated && GameObject.Find("Item1(Clone)") == null && GameObject.Find("Item2(Clone)") == null)
                {
                    // Integer Random.Range excludes its upper bound, so both values are 0 or 1.
                    LR = Random.Range(0, 2);
                    OT = Random.Range(0, 2);
                    if (OT == 0f)
                    {
                        item = Instantiate<GameObject>(item1);
                    }
                    else if (OT == 1f)
                    {
                        item = Instantiate<GameObject>(item2);
                    }
                // A left spawn goes to x −7.5 with its x scale flipped; a right spawn goes to 7.5
                // unflipped. Both spawn at y −4.7.
                if (LR == 0f)
                    {
                        LR = -1f;
                        Vector3 scale = item.transform.localScale;//画像の左向きが基準
                        scale.x = scale.x * -1f;
                        item.transform.localScale = scale;
                    }
                    item.transform.position = new Vector2(7.5f * LR, -4.7f);
                }
            }
    }

}
