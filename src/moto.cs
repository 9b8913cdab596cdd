/*
 * Drives one racing bike in a Unity scene, steered by player input or automatically toward the
 * waypoints in autodrome's m_points list. restart_moto has to run first: Update does nothing until
 * it has fetched the CharacterController, and it also looks up m_moto_bady, which set_moto parents
 * the body prefab under. set_moto also finds the wheels and speed-up effect that Update uses. Each
 * frame Update snaps the bike onto the road, turns toward m_target_pos (refreshed by
 * update_target_pos), moves through the controller, and sets speed from a forward raycast and any
 * boost time. Picked-up items are fired by release_item or ReleaseGetItem.
 */
using UnityEngine;

public class moto : MonoBehaviour {

    public float               m_rotate;          //转向
    public float               m_rotateSpeed;      //转速
    public float               m_moto_rot;         //摩托角度
    public float               m_speed;            //速度
    /// <summary>
    /// Caps the lean m_moto_angle.z and the button-driven turn rate, and sets how far the heading
    /// may drift from the target bearing before it is pulled back.
    /// </summary>
    public float               m_max = 88f;          //最大角度
    /// <summary>
    /// Fraction of the lean gap closed per second in Update, and, times 10, the slowdown per second
    /// above target speed.
    /// </summary>
    public float               m_controllability;  //操控性
    /// <summary>
    /// When either side raycast reports a road hit closer than this, the lean is pushed away from
    /// the nearer side.
    /// </summary>
    public float               m_min_collide_dis = 2f;//最小碰撞距离
    /// <summary>
    /// Speed gained per second while below the target speed.
    /// </summary>
    public float               m_force = 20f;        //出速力
    public float               m_max_speed;         //最大速度
    public bool                m_auto = true;        //自动
    public Transform           m_moto_bady;        //车身部分
    public Transform           m_front_wheel;      //前轮
    public Transform           m_back_wheel;       //后轮
    public Vector3             m_target_pos;       //目标位置
    /// <summary>
    /// Only y is used. It is random in -0.6..0.6; its sign picks the side of the lane offset and
    /// its size is the fraction of the side ray distance.
    /// </summary>
    public Vector3             m_add_pos;          //扰动坐标
    /// <summary>
    /// y holds the yaw written back to the transform each frame, z holds the lean that drives
    /// turning.
    /// </summary>
    public Vector3             m_moto_angle = new Vector3(0, 0, 0);      //摩托角度
    /// <summary>
    /// Push vector subtracted from each frame's move and decayed by 10*deltaTime of itself per
    /// frame.
    /// </summary>
    public Vector3             m_add_speed;        //撞击速度
    /// <summary>
    /// Position from the previous moving frame; the height change since then tilts the forward ray.
    /// </summary>
    public Vector3             m_old_pos;          //原始坐标
    public GameObject          m_camera;          //相机
    /// <summary>
    /// Seconds of boost left. While it is positive the target speed is 1.6 times m_max_speed.
    /// </summary>
    public float               m_add_speed_time;  //加速时间
    /// <summary>
    /// Index of the waypoint counted as passed; the bike aims at the one after it.
    /// </summary>
    public int                 m_point_id;          //当前点序数
    public int                 m_count = 0;             //圈数
    /// <summary>
    /// Counts qualifying arrive calls for a player bike; only the first one triggers the final-lap
    /// sound and panel.
    /// </summary>
    public int                 m_arrive = 0;             //完成
    public int                 m_item_id;         //道具id
    /// <summary>
    /// Update fires this item by itself only for automatic bikes, while m_item_id is fired by the A
    /// key for the player.
    /// </summary>
    public int                 m_getItemID;      // 获得的道具 随机的
    public bool                m_is_collide_jiasudai;
    /// <summary>
    /// Countdown for an automatic bike's item release. restart_moto draws it with the integer
    /// Random.Range, so it starts at a whole number from 5 to 9.
    /// </summary>
    public float               m_release_time;      //释放时间
    public int                 m_player_id;          //玩家id


    /// <summary>
    /// Last forward-ray distance to the road. It keeps its old value on frames where the ray misses
    /// the road.
    /// </summary>
    private float               _dis;
    private CharacterController m_controller;    //控制器
    private CollisionFlags      m_collisionFlags; //碰撞位置
    private Transform           m_up_speed_effect;   //加速特效
    private float               m_wheel_speed;        //车轮速度
    /// <summary>
    /// Grows during boost; it moves the chase camera back and widens the field of view by 10 per
    /// unit.
    /// </summary>
    private float               m_add_cam_z;        //相机偏移

    private int                 m_road_layer;
    private int                 m_moto_layer;

    /// <summary>
    /// 1 and 2 ramp the turn rate in opposite directions; any other value lets it decay to 0.
    /// </summary>
    public int m_dir;

    public AudioSource m_audio_moto_0;
    public AudioSource m_audio_moto_1;
    public AudioSource m_audio_moto_2;
    public AudioSource m_audio_upspeed;
    public AudioSource m_audio_release;


    /// <summary>
    /// Each Awake overwrites this, so with several bikes it refers to the last one awoken.
    /// </summary>
    public static moto  instance;

    void Awake()
    {
        instance = this;
    }

	void Start () {
        
	}
    //碰撞检测 - moto层
    void OnTriggerEnter(Collider other)
    {
        // Only colliders on the moto layer stop the bike. m_moto_layer is looked up in
        // restart_moto.
        if (other.gameObject.layer != m_moto_layer)
        {
            return;
        }
        // With speed 0, the next Update plays the engine start sounds again and speed ramps up
        // from zero.
        m_speed = 0;

        Debug.Log("摩托碰撞");
    }
    /// <summary>
    /// 设置车辆
    /// </summary>
    /// <param name="name"></param>
    public void set_moto(string name) {
        Debug.Log(name + "    : devtester");
        GameObject prefab = Resources.Load("unit/" + name) as GameObject;
        GameObject obj = Instantiate(prefab) as GameObject;
        obj.transform.parent = m_moto_bady;
        obj.transform.localPosition = new Vector3(0,0,0);
        obj.transform.localEulerAngles = new Vector3(0, 0, 0);

        // The prefab must have children named "speedup", "s" and "w"; the effect is hidden right
        // away and the wheels are rotated every moving frame.
        m_up_speed_effect = obj.transform.FindChild("speedup");
        m_up_speed_effect.gameObject.SetActive(false);

        m_front_wheel = obj.transform.FindChild("s");
        m_back_wheel = obj.transform.FindChild("w");
    }
    //重置摩托车
    public void restart_moto() {
        // Update returns early until this assigns m_controller, so this method gates all movement.
        m_controller = GetComponent<CharacterController>();
        m_moto_bady = transform.FindChild("moto_bady");
        float angle_y = Random.Range(0, 360);
        m_add_pos.x = 0;
        m_add_pos.z = 0;
        // Random lane offset kept for the whole race; see update_target_pos.
        m_add_pos.y = Random.Range(-0.6f,0.6f);
        m_road_layer = LayerMask.NameToLayer("road");
        m_moto_layer = LayerMask.NameToLayer("moto");
        m_release_time = Random.Range(5, 10);
        m_wheel_speed = 0;
        m_add_speed_time = 0;
        m_moto_bady.localEulerAngles = new Vector3(0, 0, 0);
        m_add_speed = new Vector3(0, 0, 0);

        //INT
        m_item_id = 0;
        m_getItemID = 0;
        m_point_id = 0;
        m_count = 0;
        m_arrive = 0;

        //FLOAT
        m_add_cam_z = 0;
        m_rotate = 0;
        m_rotateSpeed = 0;
        m_moto_rot = 0;
        m_speed = 0;
        // m_point_id and m_count are already zero, so this picks the first target and may step
        // straight to waypoint 1 if the bike starts nearer to it.
        update_target_pos();
        // Seeds the steering yaw with the spawn heading so the first frame does not snap.
        m_moto_angle = transform.localEulerAngles;

        if (m_up_speed_effect != null)
        {
            m_up_speed_effect.gameObject.SetActive(false);
        }
        
        //玩家1
        if (m_auto == false)
        {
        }
        m_old_pos = transform.position;
    }

    /// <summary>
    /// 获取点坐标
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    Vector3 get_point_pos(int id) {
        // Indexes at or past the end wrap to waypoint 0; with 10 points, id 10 returns point 0.
        if (autodrome.GetInstance().m_points.Count <= id) {
            id = 0;
        }
        return (autodrome.GetInstance().m_points[id] as GameObject).transform.position;
    }

    /// <summary>
    /// 更新目标点
    /// </summary>
    void update_target_pos()
    {
        // Skips all work when autodrome.GetInstance() tests false, leaving the old target in
        // place.
        if (!autodrome.GetInstance()) {
            return;
        }
        // The bike moves on one waypoint per call when the next one is nearer than the current
        // one, e.g. current 12 away and next 8 away.
        Vector3 cur = get_point_pos(m_point_id) - transform.position;
        Vector3 next = get_point_pos(m_point_id + 1) - transform.position;
        if (cur.magnitude > next.magnitude)
        {
            m_point_id += 1;
            // Passing the last waypoint wraps the index to 0 and counts a lap.
            if (autodrome.GetInstance().m_points.Count <= m_point_id)
            {
                m_point_id = 0;
                m_count+=1;
            }
        }
        // Aims one waypoint ahead. At the last index get_point_pos wraps this to waypoint 0.
        m_target_pos = get_point_pos(m_point_id + 1);

		float angle = (float)PointToAngle(transform.position, m_target_pos, 1);
        // Turns the bearing from PointToAngle (radians, from +x toward +z) into a yaw in degrees
        // measured from +z toward +x. A target on +x gives 0 rad, so the yaw is 90.
        angle = -angle / 3.14f * 180 + 90;
		if (angle < 0) {
			angle = 360 + angle;
		}
        // A positive offset casts toward bearing+90 and any other value toward bearing-90. Both
        // rays start 2 units above the bike and use the degree-to-radian factor for Sin and Cos.
        if (m_add_pos.y > 0)
        {
            Vector3 dir = new Vector3(0, 0, 0);
            dir.x = Mathf.Sin((angle + 90) * 0.017444445f);
            dir.z = Mathf.Cos((angle + 90) * 0.017444445f);
            RaycastHit hit;
            if (Physics.Raycast(transform.position + new Vector3(0, 2, 0), dir, out hit))
            {
                if (hit.transform.gameObject.layer == m_road_layer)
                {
                    // The target is shifted sideways by that fraction of the distance to the road
                    // hit; a 10-unit hit with y 0.3 moves it 3 units.
                    float dis = hit.distance * m_add_pos.y;
                    dir.x *= dis;
                    dir.z *= dis;
                    m_target_pos += dir;

                    Debug.DrawLine(m_target_pos - dir, m_target_pos, new Color(1, 1, 1));
                }
            }
        }
        else
        {
            Vector3 dir = new Vector3(0, 0, 0);
            dir.x = Mathf.Sin((angle - 90) * 0.017444445f);
            dir.z = Mathf.Cos((angle - 90) * 0.017444445f);
            RaycastHit hit;
            if (Physics.Raycast(transform.position + new Vector3(0, 2, 0), dir, out hit))
            {
                if (hit.transform.gameObject.layer == m_road_layer)
                {
                    float dis = hit.distance * Mathf.Abs(m_add_pos.y);
                    dir.x *= dis;
                    dir.z *= dis;
                    m_target_pos += dir;

                    Debug.DrawLine(m_target_pos - dir, m_target_pos, new Color(1, 0, 0));
                }
            }
        }
    }
    /// <summary>
    /// 到达终点
    /// </summary>
    public void arrive() {
        //完成比赛
        if (autodrome.GetInstance().m_points.Count - 1 == m_point_id || m_count > 0)
        {
            //玩家1完成比赛
            if (m_auto == false)
            {
                // Counts only when the bike is at the last waypoint index or has finished at least
                // one lap, and only for a bike that is not automatic.
                m_arrive++;
                if (m_arrive == 1)
                {
                    sys.app.play_sound("sound/car3d_zuihouyiquan");

                    autodrome.GetInstance().m_last.GetComponent<san>().m_time = 2;
                    autodrome.GetInstance().m_last.gameObject.SetActive(true);
                }
                Debug.Log("第" + m_count + "圈");
            }
        }
    }

    public void set_directer(int id, string anim) {
        // The prefab name comes from entry id of sys.app.m_t_directer. It is parented under the
        // first child of m_moto_bady and copies that child's local rotation.
        GameObject prefab = Resources.Load("directer/" + ((s_directer)sys.app.m_t_directer[id]).m_name) as GameObject;
        GameObject obj = Instantiate(prefab) as GameObject;
        obj.transform.parent = m_moto_bady.GetChild(0);
        obj.transform.localPosition = new Vector3(0,0,0);
        obj.transform.localEulerAngles = m_moto_bady.GetChild(0).localEulerAngles;
        // ClampForever holds the clip's last frame after CrossFade finishes.
        obj.GetComponent<Animation>().animation[anim].wrapMode = WrapMode.ClampForever;
        obj.GetComponent<Animation>().animation.CrossFade(anim);
    }
    /// <summary>
    /// 点到夹角
    /// </summary>
    /// <param name="AOrigin">世界坐标系原点位置</param>
    /// <param name="APoint">一个三维点</param>
    /// <param name="AEccentricity">一个扁率，暂时设置为1</param>
    /// <returns></returns>
    double PointToAngle(Vector3 AOrigin, Vector3 APoint, float AEccentricity)
    {
        // The vertical and horizontal cases are handled before the Atan division so a zero dx
        // never divides. Identical points fall into the first case and return 3π/2.
        if (APoint.x == AOrigin.x)
        {
            if (APoint.z > AOrigin.z)
                return Mathf.PI / 2;

            return Mathf.PI * 3 / 2;
        }


        if (APoint.z == AOrigin.z)
        {
            if (APoint.x > AOrigin.x)
                return 0;

            return Mathf.PI;
        }


        float TempVal;
        // Atan gives -π/2..π/2 for the slope dz/dx scaled by AEccentricity, and the branches below
        // move it into 0..2π. For dx -1 and dz 1, Atan(-1) is -π/4, and adding π gives 3π/4.
        TempVal = Mathf.Atan((AOrigin.z - APoint.z) / (AOrigin.x - APoint.x) * AEccentricity);

        if (APoint.x < AOrigin.x && APoint.z > AOrigin.z)   //第二象限
        {
            return TempVal + Mathf.PI;
        }
        else if (APoint.x < AOrigin.x && APoint.z < AOrigin.z)  //第三象限
        {
            return TempVal + Mathf.PI;
        }
        else if (APoint.x > AOrigin.x && APoint.z < AOrigin.z)  //第四象限
        {
            return TempVal + 2 * Mathf.PI;
        }
        else
        {
            return TempVal;
        }
    }
    /// <summary>
    /// 释放物品
    /// </summary>
    public void release_item() {
        // Any id other than 1 to 3 spawns nothing but is still cleared at the end.
        if (m_item_id == 0)
        {
            return;
        }
        //加速
        if (m_item_id == 3)
        {
            // Only the object named player0 touches UpSpeed, and only m_player_id 0 plays sounds.
            if (gameObject.name == "player0")
            {
                UpSpeed.PlayerSpeedUp = true;
                UpSpeed.self.ChangeMap();
            }
            // Sets boost to 3 seconds instead of adding, unlike SpeedUp.
            m_add_speed_time = 3;
            if (m_player_id == 0)
            {
                m_audio_upspeed.Play();
            }
        }
        //地雷
        else if (m_item_id == 2)
        {
            if (m_player_id == 0)
            {
                m_audio_release.Play();
            }
            GameObject bomb = Resources.Load("unit/use_boom") as GameObject;
            // The mine spawns 0.8 below the bike's origin with the bike's world rotation.
            GameObject obj = Instantiate(bomb, transform.position - new Vector3(0, 0.8f, 0), transform.rotation) as GameObject;
            obj.GetComponent<boom_trigger>().m_player_id = m_player_id;
        }
        //导弹
        else if (m_item_id == 1)
        {
            GameObject missile = Resources.Load("unit/missile") as GameObject;
            // The missile carries the owner id and current waypoint index.
            GameObject obj = Instantiate(missile, transform.position, transform.localRotation) as GameObject;
            obj.GetComponent<item_missile>().m_player_id = m_player_id;
            obj.GetComponent<item_missile>().m_point_id = m_point_id;
        }
        m_item_id = 0;
    }



    /// <summary>
    /// 结束triger释放物品
    /// </summary>
    public void ReleaseGetItem()
    {
        // Same as release_item but for m_getItemID. Within this class, m_release_time is not reset
        // after firing, so later items fire on the first frame they are held.
        if (m_getItemID == 0)
        {
            return;
        }
        //加速
        if (m_getItemID == 3)
        {
            if (gameObject.name == "player0")
            {
                UpSpeed.PlayerSpeedUp = true;
                UpSpeed.self.ChangeMap();
            }
            m_add_speed_time = 3f;
            if (m_player_id == 0)
            {
                m_audio_upspeed.Play();
            }
        }
        //地雷
        else if (m_getItemID == 2)
        {
            if (m_player_id == 0)
            {
                m_audio_release.Play();
            }
            GameObject bomb = Resources.Load("unit/use_boom") as GameObject;
            GameObject obj = Instantiate(bomb, transform.position - new Vector3(0, 0.8f, 0), transform.rotation) as GameObject;
            obj.GetComponent<boom_trigger>().m_player_id = m_player_id;
        }
        //导弹
        else if (m_getItemID == 1)
        {


            GameObject missile = Resources.Load("unit/missile") as GameObject;
            GameObject obj = Instantiate(missile, transform.position, transform.localRotation) as GameObject;
            obj.GetComponent<item_missile>().m_player_id = m_player_id;
            obj.GetComponent<item_missile>().m_point_id = m_point_id;
        }
        m_getItemID = 0;
    }

    public void SpeedUp()
    {
        if (gameObject.name == "player0")
        {
            UpSpeed.PlayerSpeedUp = true;
            UpSpeed.self.ChangeMap();
        }
        // Adds 2 seconds, so repeated calls stack on any boost time left.
        m_add_speed_time += 2;
        if (m_player_id == 0)
        {
            m_audio_upspeed.Play();
        }
    }
    void Update() {
        //暂停
        if (autodrome.GetInstance().pause_panel.gameObject.activeSelf) {
            return;
        }

        if (autodrome.GetInstance().m_item_shop.activeSelf 
            || autodrome.GetInstance().m_firstBuyPanel.activeSelf
            || autodrome.GetInstance().m_nonFirstBuyPanel.activeSelf)
        {
            return;
        }
        if (m_controller == null) {
            return;
        }
        //地面高度
        Vector3 line_pos = transform.position;
        RaycastHit hit;
        // Casts straight down with no length limit; a road hit places the bike 0.8 above the hit
        // point.
        if (Physics.Raycast(line_pos, new Vector3(0, -10, 0), out hit))
        {
            if (hit.transform.gameObject.layer == m_road_layer) {
                line_pos.y = hit.point.y + 0.8f;
                transform.position = line_pos;
            }
        }

        if (autodrome.GetInstance().m_start_time == 0) {
        }
        //开始动画
        if (autodrome.GetInstance().m_start_time < 4) {

            if (m_camera != null)
            {
                if (sys.app.m_shijiao == 0)
                {
                    m_camera.transform.localPosition = new Vector3(0, 1.6f, -4.06f - m_add_cam_z);
                }
                else {
                    m_camera.transform.localPosition = new Vector3(0, 1, 0.9f);
                }
                m_camera.transform.localEulerAngles = new Vector3(9.79f, 0, 0);
            }
            return;
        }

        //启动音效
        if (m_speed == 0)
        {
            // Runs on every frame the speed is exactly 0, restarting both engine clips.
            m_audio_moto_0.Play();
            m_audio_moto_1.Play();
        }

        //计算角度
        float angle = (float)PointToAngle(transform.position, m_target_pos, 1);
        angle = -angle / 3.14f * 180 + 90;
        //负数矫正
        if (angle < 0)
        {
            angle = 360 + angle;
        }

        //角度转换－－－－－－－－－begin
        Vector3 left_dir = new Vector3(0, 0, 0); //左前方的方向向向   L
        Vector3 right_dir = new Vector3(0, 0, 0); //右前方的方向       R

        // Side rays point 90 degrees left and right of the target bearing, not of the bike's
        // heading.
        left_dir.x = Mathf.Sin((angle - 90) * 0.017444445f);
        left_dir.z = Mathf.Cos((angle - 90) * 0.017444445f);
        right_dir.x = Mathf.Sin((angle + 90) * 0.017444445f);
        right_dir.z = Mathf.Cos((angle + 90) * 0.017444445f);

        if (Physics.Raycast(transform.position + new Vector3(0, 2, 0), left_dir, out hit))
        {
            if (hit.transform.gameObject.layer == m_road_layer)
            {
                // left_dir.z and right_dir.z are reused to hold the side-ray hit distances. If a ray
                // misses the road, the field keeps its unit-vector component (-1..1), and that is
                // also below m_min_collide_dis.
                left_dir.z = hit.distance;
            }
        }

        if (Physics.Raycast(transform.position + new Vector3(0, 2, 0), right_dir, out hit))
        {
            if (hit.transform.gameObject.layer == m_road_layer)
            {
                right_dir.z = hit.distance;
            }
        }

        //角度转换－－－－－－－END

        //转身角度
        float ang = angle - transform.localEulerAngles.y;
        //矫正点位置
        update_target_pos();

        //玩家操控状态
        if (m_auto == false)
        {
            //重力感应操控
            if (sys.app.m_controller == 0)
            {
                // Tilt of -1..1 maps to a turn rate of ±180, which can exceed m_max; the lean
                // clamp below limits the effect.
                m_rotateSpeed = -Input.acceleration.x * 180;
            }
            //手动点击
            else
            {
                //标准速度
                float speed = Time.deltaTime * 160;
              
                if (m_dir == 1)
                {
                    // Buttons ramp the turn rate at 160 per second toward their side until it
                    // reaches m_max there. With no button held, it decays back toward 0 at the
                    // same rate and snaps to 0 inside one step.
                    if (m_rotateSpeed < m_max) {
                        m_rotateSpeed += speed; 
                    }
                }
                else if (m_dir == 2)
                {
                    if (m_rotateSpeed > -m_max)
                    {
                        m_rotateSpeed -= speed; 
                    }
                }
                else {
                    if (Mathf.Abs(m_rotateSpeed) > speed)
                    {
                        if (m_rotateSpeed > 0)
                        {
                            m_rotateSpeed -= speed; 
                        }
                        else {
                            m_rotateSpeed += speed; 
                        }
                    }
                    else {
                        m_rotateSpeed = 0;
                    }
                }
            }

            // In the Windows editor, mouse x overrides the other inputs: x 400 gives 0, and x 100
            // gives 90.
            if (Application.platform == RuntimePlatform.WindowsEditor) {
                m_rotateSpeed = (400- Input.mousePosition.x) * 0.3f;
            }

            //点击释放物品
            if (Input.GetKeyUp(KeyCode.A))
            {
                release_item();

            }
        }else
        //自动状态
        if (m_getItemID > 0)
        {
            // A computer bike fires its picked-up item once m_release_time drops below zero.
            if (m_release_time < 0)
            {
                ReleaseGetItem();
            }
            // The countdown only runs while an item is held.
            m_release_time -= Time.deltaTime;
        }

        //修正角度
        if (m_auto == true)
        {
            //修正角度
            if (ang < -180)
            {
                // Wraps the yaw error into -180..180. With bearing 10 and yaw 350 the raw -340
                // becomes 20, giving a turn rate of -120, and the yaw step below then turns the
                // bike toward the target.
                ang = angle + 360 - transform.localEulerAngles.y;
            }
            if (ang > 180)
            {
                ang = angle - (transform.localEulerAngles.y + 360);
            }

			//原有角度强度
			m_rotateSpeed = -ang * 6;
        }

        //碰撞加强角度
        if (left_dir.z < m_min_collide_dis || right_dir.z < m_min_collide_dis)
        {
            // With the left side 1 away and the right 5 away, the lean changes by -0.4 this frame,
            // which raises the yaw and steers toward the right ray, away from the nearer left hit.
            m_moto_angle.z += (left_dir.z - right_dir.z) * 0.1f;
        }
        //速度不同步则受控制
        if (m_moto_angle.z != m_rotateSpeed)
        {
            // Closes deltaTime*m_controllability of the gap each frame; with 5 and a 0.02 s frame,
            // that is 10 percent.
            m_moto_angle.z += (m_rotateSpeed - m_moto_angle.z) * Time.deltaTime * m_controllability;
        }
        //限制转角
        if (m_moto_angle.z > m_max)
        {
            m_moto_angle.z = m_max;
        }
        if (m_moto_angle.z < -m_max)
        {
            m_moto_angle.z = -m_max;
        }
        //转弯动画
        m_moto_bady.localEulerAngles = new Vector3(0, 0, m_moto_angle.z * 0.5f);
        //反向修正
        float ang_old = transform.localEulerAngles.y;
        // The yaw changes at minus the lean in degrees per second, so a lean of 30 takes 30
        // degrees off per second.
        ang_old = ang_old - m_moto_angle.z * Time.deltaTime;
        float a_tmp = angle - ang_old;
        if (a_tmp < -180) {
            a_tmp = angle + 360 - ang_old;
        }
        if (a_tmp > 180) {
            a_tmp = angle - (ang_old + 360);
        }

        // A heading within m_max of the bearing is kept. With the default 88, a heading further
        // off is set to exactly 80 degrees from the bearing on that side.
        if (Mathf.Abs(a_tmp) < m_max)
        {
            m_moto_angle.y = ang_old;
        }
        else
        {
            if (a_tmp > 80) {
                m_moto_angle.y = angle - 80;
            }
            if (a_tmp < -80)
            {
                m_moto_angle.y = angle + 80;
            }
        }

        // Only yaw is set on the root; the visible lean is applied to m_moto_bady alone.
        transform.localEulerAngles = new Vector3(0, m_moto_angle.y, 0);


        if (m_camera != null)
        {
            //相机位置
            if (sys.app.m_shijiao == 0)
            {
                m_camera.transform.localPosition = new Vector3(0, 1.6f, -4.06f - m_add_cam_z);
            }
            else
            {
                m_camera.transform.localPosition = new Vector3(0, 1, 0.9f);
            }
            //相机角度
            m_camera.transform.localEulerAngles = new Vector3(9.79f, 0, -m_moto_angle.z * 0.2f);
            //相机拉远拉近效果
            m_camera.GetComponent<Camera>().fieldOfView = 60 + m_add_cam_z * 10;
        }

        Vector3 moveDirection = new Vector3(0, 0, 0);
        // Yaw 0 moves along +z and yaw 90 along +x, at m_speed units per second.
        moveDirection.x = (float)System.Math.Sin(transform.localEulerAngles.y / 180 * 3.1415f) * m_speed;
        moveDirection.z = (float)System.Math.Cos(transform.localEulerAngles.y / 180 * 3.1415f) * m_speed;
        moveDirection *= Time.deltaTime;

        //加速冷却
        m_add_speed -= m_add_speed * Time.deltaTime * 10;

        // Subtracts the push set by the bike loop below on the previous frame.
        moveDirection -= m_add_speed;

        //车辆碰撞更改方向
        for (int i = 0; i < autodrome.GetInstance().m_motos.Count;i++ ) {
            // Every other bike with a different m_player_id whose position lies within 1 unit of
            // the predicted spot sets a flat push of length 0.1 toward it. Subtracting that push
            // on later frames drives the bikes apart, and the last one found wins.
            GameObject moto = autodrome.GetInstance().m_motos[i];
            if (moto.GetComponent<moto>().m_player_id != m_player_id) {
                Vector3 add = moto.transform.position - (transform.position + moveDirection);
                if (add.magnitude < 1)
                {
                    m_add_speed = add;
                    m_add_speed.y = 0;
                    m_add_speed.Normalize();
                    m_add_speed *= 0.1f;
                }
            }
        }
        
        // The returned flags feed the side-contact check below.
        m_collisionFlags = m_controller.Move(moveDirection);

        //目标速度
        float to_speed = m_max_speed;
        if (m_add_speed_time > 0)
        {
            //加速时间
            to_speed *= 1.6f;
            m_add_speed_time -= Time.deltaTime;

            // While time remains the speed-up effect is on. The frame it runs out, the effect is
            // hidden and the UpSpeed flag is cleared for player0.
            if (m_add_speed_time > 0) {
                m_up_speed_effect.gameObject.SetActive(true);
            }
            else
            {
                if (gameObject.name == "player0")
                {
                    UpSpeed.PlayerSpeedUp = false;
                    UpSpeed.self.ChangeMap();
                }
                m_up_speed_effect.gameObject.SetActive(false);
            }
            //镜头拉远
            if (m_add_cam_z < m_add_speed_time)
            {
                m_add_cam_z += Time.deltaTime * 5;
            }
        }else{
            //镜头回位
            if (m_add_cam_z > 0)
            {
                m_add_cam_z -= Time.deltaTime;
            }
        }
        //摩托前方射线监测
        Vector3 line_dir = new Vector3(0, 0, 0);
        line_dir.x = Mathf.Sin(0.017444445f * transform.localEulerAngles.y);
        line_dir.z = Mathf.Cos(0.017444445f * transform.localEulerAngles.y);
        // The ray rises or dips by the height change since last frame, so it follows slopes.
        line_dir.y = transform.position.y - m_old_pos.y;
        m_old_pos = transform.position;
        if (Physics.Raycast(transform.position + new Vector3(0, 2, 0), line_dir, out hit))
        {
            if (hit.transform.gameObject.layer == m_road_layer) {
                _dis = hit.distance;
                if (_dis < 30)
                {
                    Debug.DrawLine(transform.position + new Vector3(0, 2, 0), hit.point, new Color(1, 0, 0));
                }
                else {
                    Debug.DrawLine(transform.position + new Vector3(0, 2, 0), hit.point, new Color(1, 1, 0));
                }
            }
        }
        // Near the road ahead the speed is scaled by distance: a target of 20 at 15 units gives
        // 10, and under 1 unit gives 0. The acceleration below still applies on the same frame.
        if (_dis < 30) {
            if (_dis < 1)
            {
                m_speed = 0;
            }
            else {
                //超过极限值
                m_speed = to_speed * (_dis/30f);
            }
        }
        //碰撞障碍物停止前进
        if (m_collisionFlags == CollisionFlags.Sides)
        {
            if (m_speed > 2)
            {
                m_speed -= Time.deltaTime;
            }
        }
        else
        {
            //加速
            if (m_speed < to_speed)
            {
                m_speed += Time.deltaTime * m_force;
            }
            //减速
            else
            {
                m_speed -= Time.deltaTime * m_controllability * 10;
            }
        }
        //车轮转动旋转
        m_wheel_speed += m_speed;
        m_front_wheel.localEulerAngles = new Vector3(m_wheel_speed, 0, 0);
        m_back_wheel.localEulerAngles = new Vector3(m_wheel_speed, 0, 0);

    }
}
