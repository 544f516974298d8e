/*
 * Keeps a fixed set of road pieces, a border, scrolling skybox textures and a ring of clouds
 * placed around a ball that travels along z. Awake builds everything and ResetRoad restores the
 * starting layout. Start takes the ball from GameController, and Update then recycles roads, the
 * border and the clouds each frame from the ball's position. The roads form a loop of ROAD_TYPE
 * pieces, SUM_LENGTH_OF_ONE_TURN long: curIndex names the piece at start_Z, and the next piece
 * gives end_Z. A piece the ball leaves behind is moved one loop length ahead, or back, when the
 * ball crosses these bounds.
 */
using UnityEngine;
using System;

public class RoadManager : MonoBehaviour
{
    int ROAD_TYPE = 10;
    const int MAX_ROAT_AMOUNT = 7;
    const int CHECK_INDEX = 1;
    const float START_RANGE_LENGTH = 290f;
    const float BORDER_WIDTH = 560;
    public static float UPDATE_BORDER_WIDTH = 500f;


    const float WEATHER_MOVE_SPEED = 0.003f;

    const float CLOUD_MOVE_SPEED = 10f;
    const float REMOVE_DISTANCE_OFFSET = 200;
    const float CLOUD_GENERATE_HEIGHT = 80;

    const float CLOUD_MAX_DISTANCE = 200;
    const float CLOUD_MIN_DISTANCE = 50;
    // 一个循环中 的所有arr序和
    float SUM_LENGTH_OF_ONE_TURN = 2444.4f;
    /// <summary>
    /// Slot of the road at start_Z. curIndex keeps counting past ROAD_TYPE as the roads loop, so it
    /// is taken modulo; e.g. curIndex 23 with 10 roads gives slot 3.
    /// </summary>
    int curIndexWithOutCirculation
    {
        get
        {
            return curIndex % ROAD_TYPE;
        }
    }
    bool isPerformanceTest = true;
    float[] roadStartPos;
    Transform[] roadsTrans;
    Transform[] roadsPointsTrans;
    RoadPart[] roadsParts;
    Ball ball;
    Transform ballTrans;
    public BestFlagObj BestObj;

    /// <summary>
    /// Order matters: Init fills the road arrays and roadStartPos, and InitCloud fills cloudParent
    /// and moveCloudArray, all before ResetRoad reads them.
    /// </summary>
    void Awake()
    {
        Init();
        InitBorder();
        InitWeather();

        updateDistance = START_RANGE_LENGTH;

        InitCloud();

        ResetRoad();
    }

    private void Start()
    {
        ball = MonoSingleton<GameController>.Instance.ball;
        ballTrans = ball.transform;
    }

    private void Update()
    {
        UpdateRoad();
        UpdateBorderPos();
        WeatherMove();
        CloudUpdate();
    }

    private void OnDestroy()
    {
        ResetWeatherMat();
    }

    float start_Z;
    float end_Z;
    float updateDistance;
    int curIndex = 0;

    public PhysicMaterial FloorMaterial;

    void Init()
    {
        string path = "Prefabs/Roads/";
        string path_points = "Prefabs/RoadsPoints/";
        // High quality uses 10 roads; otherwise 3 roads come from the low-detail folder, with a
        // loop length to match.
        if (QualityManager.WillShowFx)
        {
            ROAD_TYPE = 10;
            SUM_LENGTH_OF_ONE_TURN = 2444.5f;
        }
        else
        {
            path = "Prefabs/LowRoads/";
            ROAD_TYPE = 3;

            SUM_LENGTH_OF_ONE_TURN = 729.27f;
        }

        roadsTrans = new Transform[ROAD_TYPE];
        roadsPointsTrans = new Transform[ROAD_TYPE];
        roadsParts = new RoadPart[ROAD_TYPE];

        // With isPerformanceTest set, the roads are instantiated from Resources under this object;
        // otherwise they must already be children named Road_0 up to Road_(ROAD_TYPE-1).
        if (isPerformanceTest)
        {
            {
                GameObject start_point = Instantiate(Resources.Load(path + "Start_Point")) as GameObject;
                start_point.transform.parent = this.transform;
            }

            for (int i = 0; i < roadsTrans.Length; i++)
            {
                roadsTrans[i] = (Instantiate(Resources.Load(path + "Road_" + i)) as GameObject).transform;
                roadsTrans[i].name = string.Format("Road_{0}", i);
                roadsTrans[i].parent = transform;

                RoadPart part = roadsTrans[i].transform.GetComponent<RoadPart>();
                if (part != null)
                {
                    roadsParts[i] = part;
                }

                // Markers are only loaded with effects on; each is a child at its road's origin,
                // so it moves whenever its road is recycled.
                if (QualityManager.WillShowFx)
                {
                    GameObject point = Instantiate(Resources.Load(path_points + "Road_" + i + "_point")) as GameObject;
                    if (point != null)
                    {
                        roadsPointsTrans[i] = point.transform;
                        roadsPointsTrans[i].parent = roadsTrans[i].transform;
                        roadsPointsTrans[i].localPosition = Vector3.zero;
                        roadsPointsTrans[i].localRotation = Quaternion.identity;
                    }
                }
            }

            // This runs from Awake, before Start sets ball, which is why UpdateRoadPoint measures
            // from z 0 when ball is null.
            UpdateRoadPoint();
        }
        else
        {
            for (int i = 0; i < roadsTrans.Length; i++)
            {
                roadsTrans[i] = transform.Find("Road_" + i);
            }
        }


        roadStartPos = new float[ROAD_TYPE];
        for (int i = 0; i < roadsTrans.Length; i++)
        {
            roadStartPos[i] = roadsTrans[i].transform.localPosition.z;
        }
    }

    public void ResetRoad()
    {
        if (roadsTrans == null)
        {
            return;
        }
        for (int i = 0; i < roadsTrans.Length; i++)
        {
            roadsTrans[i].transform.localPosition = new Vector3(roadsTrans[i].transform.localPosition.x, roadsTrans[i].transform.localPosition.y, roadStartPos[i]);
            if (roadsParts[i] != null)
            {
                roadsParts[i].reset();
            }
        }

        // With curIndex 1, start_Z comes from road 1 and end_Z from road 2, so road 0 is the piece
        // behind that the first forward step recycles.
        curIndex = 1;
        CauculateStartAndEndPos();
        if (SingletonUnity<ItemsToolManager>.Exists)
        {
            SingletonUnity<ItemsToolManager>.Instance.EnableDisGroundItem();
        }

        ResetWeather();
        ResetCloudPos();

        ResetBestFlag();
    }

    private void ResetBestFlag()
    {
        if (PlayerPrefsManager.MaxDistance > 10 && QualityManager.WillShowFx)
        {
            BestObj.ShowBest();
        }
        else
        {
            BestObj.HideBest();
        }
    }

    bool DirMoveFlag = false;
	public void UpdateRoad()
	{
		float curPosZ;

		Vector3 pos = ball.transform.localPosition;

		// While the ball is above height 3000, the roads are not tracked frame by frame.
		// RoadDirMove runs once on entering that state, guarded by DirMoveFlag, to place roads at
		// the predicted landing point.
		if (pos.y > 3000)
		{
			if (!DirMoveFlag)
			{
				DirMoveFlag = true;
				RoadDirMove();
			}

			return;
		}
		else
		{
			DirMoveFlag = false;
		}

		Vector3 velocity = ball.ballRigid.velocity;
		if (velocity.y > 450)
		{
			return;
		}
		curPosZ = ball.transform.localPosition.z;

        // No recycling happens until the ball passes updateDistance, which Awake sets to 290.
        if (curPosZ < updateDistance)
        {
            // 距离不够, 不产生道路更新
            return;
        }

        if (curPosZ > end_Z)
        {
            // Each GenerateRoad call moves whole loops plus at most one piece, so this repeats
            // with fresh bounds until the ball lies between start_Z and end_Z.
            while (curPosZ > end_Z)
			{
				GenerateRoad(true, curPosZ);
				CauculateStartAndEndPos();
			}

			if (SingletonUnity<ItemsToolManager>.Exists)
			{
				SingletonUnity<ItemsToolManager>.Instance.EnableDisGroundItem();
			}

			UpdateRoadPoint();
        }
        else if (curPosZ < start_Z)
        {
            while (curPosZ < start_Z)
			{
				GenerateRoad(false, curPosZ);
				CauculateStartAndEndPos();
			}

			if (SingletonUnity<ItemsToolManager>.Exists)
			{
				SingletonUnity<ItemsToolManager>.Instance.EnableDisGroundItem();
			}

			UpdateRoadPoint();
        }
    }

	/// <summary>
	/// Bounciness becomes 1.2 times the input only if that stays under 0.5; e.g. 0.4 gives 0.48,
	/// while 0.5 (0.6) leaves the material unchanged.
	/// </summary>
	public void SetFloorMaterial(float bouncer)
	{
		if (bouncer * 1.2f < 0.5f)
		{
			FloorMaterial.bounciness = bouncer * 1.2f;
		}
	}

	/// <summary>
	/// Only acts while the ball moves forward along z, and only moves roads forward, up to the
	/// predicted landing z.
	/// </summary>
	public void RoadDirMove()
	{
		if (ball.ballRigid.velocity.z < 0)
		{
			return;
		}
		float z = GetTargetZPos();
		if (z < updateDistance)
		{
			return;
		}
		if (z > end_Z)
		{
			while (z > end_Z)
			{
				GenerateRoad(true, z);
				CauculateStartAndEndPos();
			}

			if (SingletonUnity<ItemsToolManager>.Exists)
			{
				SingletonUnity<ItemsToolManager>.Instance.EnableDisGroundItem();
			}

			UpdateRoadPoint();
		}
	}
	/// <summary>
	/// Predicts where the ball comes down by stepping its motion at the fixed time step: each step,
	/// the per-step displacement is scaled by the drag factor and gravity's per-step change (g
	/// times fixedDeltaTime squared) is added. The first pass finds the first step that ends below
	/// y 0, capped at 10000. The second pass replays only the steps before it, so the z returned is
	/// from the last position at or above y 0.
	/// </summary>
	public float GetTargetZPos()
	{
		// 获取初始点
		var tempPos = ball.transform.position;

        Vector3 cur_localPos = tempPos;
		// 获取初始速度
		var tempSpeed = ball.ballRigid.velocity;

		// 计算速度的变化量
		float _dragBefore = 1 - Time.fixedDeltaTime * ball.ballRigid.drag;
		var _gravity = Physics.gravity * Time.fixedDeltaTime * Time.fixedDeltaTime * _dragBefore;

		// 10000帧的时候，球是否落地， 落地后得修改速度
		var _move = tempSpeed * Time.fixedDeltaTime;

		int hitFrame = 10000;
		for (int i = 0; i < 10000; i++)
		{
			// 在运动中添加阻尼
			_move *= _dragBefore;
			// 速度变化 : (重力 * 一帧所用的时间) + 原始速度
			_move += _gravity;
			// 获取当前帧的位置
			cur_localPos += _move;

			// 如果还在空气中就完成下一帧的计算
			// 如果落地则停止并记录落地的帧数
			if (cur_localPos.y >= 0)
			{
				continue;
			}

			hitFrame = i;
			break;
		}

		// 重置数据
		_move = tempSpeed * Time.fixedDeltaTime;
		cur_localPos = tempPos;

		for (int i = 0; i < hitFrame; i++)
		{
			// 在运动中添加阻尼
			_move *= _dragBefore;
			// 速度变化 : (重力 * 一帧所用的时间) + 原始速度
			_move += _gravity;
			// 获取当前帧的数值
			cur_localPos += _move;
		}

		return cur_localPos.z;
	}

	public void UpdateRoadPoint()
	{
		// Only markers within 1000 units of the ball along z stay active; the rest are deactivated
		// along with their children.
		if (roadsPointsTrans == null || roadsPointsTrans.Length == 0 || !QualityManager.WillShowFx)
		{
			return;
		}

		if (ball == null)
		{
			targtZBall = 0;
		}
		else
		{
			targtZBall = ball.transform.localPosition.z;
		}
        
		for (int i = 0; i < roadsPointsTrans.Length; i++)
		{
			// 与指定位置距离少于1000时, 显示道路点
			if (Mathf.Abs(roadsPointsTrans[i].transform.position.z - targtZBall) > 1000)
			{
				UnityVersionUtil.SetActiveRecursive(roadsPointsTrans[i].gameObject, false);
			}
			else
			{
				UnityVersionUtil.SetActiveRecursive(roadsPointsTrans[i].gameObject, true);
			}
		}
	}


    /// <summary>
    /// E.g. with 3 roads and curIndex 2, start_Z comes from road 2 and end_Z wraps round to road 0.
    /// </summary>
    private void CauculateStartAndEndPos()
    {
        Transform startRoad = roadsTrans[curIndexWithOutCirculation];
        start_Z = startRoad.localPosition.z;
        int endIndex = (curIndex + 1) % ROAD_TYPE;
        end_Z = roadsTrans[endIndex].localPosition.z;
    }

    float targtZBall;
	//True 前进
	// false后退
    void GenerateRoad(bool isFoward, float distanceZ)
    {
		// Forward first shifts every road by whole loops when the target is at least one loop past
		// end_Z, adding ROAD_TYPE per loop to curIndex so the slot is kept. Then, if the target is
		// still past end_Z, it moves one piece a loop ahead and advances curIndex. Backward
		// mirrors this against start_Z. The caller recomputes the bounds after each call.
		if (isFoward)
		{
			// 先计算可以跳多少个循环
			int jumpIndex = (int)((distanceZ - end_Z) / SUM_LENGTH_OF_ONE_TURN);

			if (jumpIndex >= 1)
			{
				for (int i = 0; i < roadsTrans.Length; i++)
				{
					roadsTrans[i].localPosition += SUM_LENGTH_OF_ONE_TURN * (isFoward ? jumpIndex : -jumpIndex) * Vector3.forward;
					if (roadsParts[i] != null)
					{
						roadsParts[i].reset();
					}
				}

				curIndex += ROAD_TYPE * jumpIndex;
				Transform startRoad = roadsTrans[curIndexWithOutCirculation];
				start_Z = startRoad.localPosition.z;
				int endIndex = (curIndex + 1) % ROAD_TYPE;
				end_Z = roadsTrans[endIndex].localPosition.z;
			}

			//剩余的距离再用一个开方过去
			if (distanceZ > end_Z)
			{
				// The piece one slot behind the current one is moved to the far end; e.g. with 3
				// roads and curIndex 1, road 0 moves ahead of road 2.
				int posIndex = (curIndex - 1) % ROAD_TYPE;
				curIndex++;

				roadsTrans[posIndex].localPosition += SUM_LENGTH_OF_ONE_TURN * (isFoward ? 1 : -1) * Vector3.forward;
				if (roadsParts[posIndex] != null)
				{
					roadsParts[posIndex].reset();
				}
			}
		}
		else
		{
			// 先计算可以跳多少个循环
			int jumpIndex = (int)((start_Z - distanceZ) / SUM_LENGTH_OF_ONE_TURN);
			if (jumpIndex >= 1)
			{
				for (int i = 0; i < roadsTrans.Length; i++)
				{
					roadsTrans[i].localPosition += SUM_LENGTH_OF_ONE_TURN * (isFoward ? jumpIndex : -jumpIndex) * Vector3.forward;
					if (roadsParts[i] != null)
					{
						roadsParts[i].reset();
					}
				}

				curIndex -= ROAD_TYPE * jumpIndex;
				Transform startRoad = roadsTrans[curIndexWithOutCirculation];
				start_Z = startRoad.localPosition.z;
				int endIndex = (curIndex + 1) % ROAD_TYPE;
				end_Z = roadsTrans[endIndex].localPosition.z;
			}

			//剩余的距离再用一个开方过去
			if (distanceZ < start_Z)
			{
                // Two slots behind curIndex, wrapping through the added ROAD_TYPE. With 3 roads
                // and curIndex 2 this is road 0, the end piece, which moves back a loop to sit
                // before road 1, the new start after curIndex--.
                int posIndex = (curIndex + ROAD_TYPE - 2) % ROAD_TYPE;
                curIndex--;

                roadsTrans[posIndex].localPosition += SUM_LENGTH_OF_ONE_TURN * (isFoward ? 1 : -1) * Vector3.forward;
                if (roadsParts[posIndex] != null)
                {
                    roadsParts[posIndex].reset();
                }
			}
		}
    }

	private void SetRoad()
	{

	}
	#region Road Border
	Transform borderParent;


	/// <summary>
	/// Sets the two colliders at x -560 and +560; the right one takes the left one's y and z.
	/// </summary>
	private void InitBorder()
    {
        borderParent = transform.Find("Border");
		Transform left = borderParent.Find("Collider_L");
		Vector3 leftPos = left.localPosition;
		leftPos.x = -BORDER_WIDTH;
		left.localPosition = leftPos;

		leftPos.x = BORDER_WIDTH;

		Transform right = borderParent.Find("Collider_R");
		right.localPosition = leftPos;

    }
    
	void UpdateBorderPos()
    {
        Vector3 pos = ball.transform.localPosition;
        // Once the ball is more than UPDATE_BORDER_WIDTH from centre, the whole border moves to
        // the ball's y and z with x back at 0. The value is public static, so other code can
        // change it.
        if (pos.x > UPDATE_BORDER_WIDTH || ball.transform.localPosition.x < -UPDATE_BORDER_WIDTH)
        {
            // 重置到新点位置

            Vector3 borderPosNear = ball.transform.localPosition;
            borderPosNear.x = 0;
            borderParent.transform.localPosition = borderPosNear;
        }
    }
    #endregion
    #region Weather
    Vector2 curValue;

    string[] weatherPropertyNames = new string[]
    {
        "_FrontTex",
        "_RightTex",
        "_BackTex"
    };

    Material weatherMat;
    void InitWeather()
    {
        weatherMat = RenderSettings.skybox;
    }

    void WeatherMove()
    {
        // The offset scrolls 0.003 per second and wraps at 1, about every 333 seconds; all three
        // skybox face textures get the same offset.
        curValue += Time.deltaTime * WEATHER_MOVE_SPEED * Vector2.right;
        if (curValue.x >= 1f)
        {
            curValue -= Vector2.right;
        }
        for (int i = 0; i < weatherPropertyNames.Length; i++)
        {
            weatherMat.SetTextureOffset(weatherPropertyNames[i], curValue);
        }
    }

    void ResetWeather()
    {
        curValue = Vector2.zero;
    }

    private void ResetWeatherMat()
    {
        if (weatherMat == null)
        {
            return;
        }

        for (int i = 0; i < weatherPropertyNames.Length; i++)
        {
            weatherMat.SetTextureOffset(weatherPropertyNames[i], Vector2.zero);
        }
    }
    #endregion

    #region Cloud

    Transform cloudParent;
    Transform camTrans;

    /// <summary>
    /// The clouds are used as a ring ordered by z: nearstIndex is the rearmost cloud, and the one
    /// just before it in the ring is the frontmost.
    /// </summary>
    Transform[] moveCloudArray;
    int nearstIndex = 0;
    void InitCloud()
    {
        cloudParent = transform.Find("cloud");

        camTrans = MonoSingleton<GameController>.Instance.camController.transform;

        moveCloudArray = new Transform[cloudParent.childCount];

        for (int i = 0; i < cloudParent.childCount; i++)
        {
            moveCloudArray[i] = cloudParent.GetChild(i);
        }

        ResetCloudPos();
    }

    void ResetCloudPos()
    {
        nearstIndex = 0;
        for (int i = 0; i < cloudParent.childCount; i++)
        {
            // Cloud i starts at z i*400 plus 400 to 599; e.g. cloud 1 lies between 800 and 999, so
            // ring order matches z order.
            SetCloudPos(moveCloudArray[i], 0, i * 400);
        }
    }

    void CloudUpdate()
    {
        Vector3 pos = ball.transform.localPosition;
        if (pos.y > 3000)
        {
            return;
        }
        if (ball.ballRigid.velocity.y > 450)
        {
            return;
        }
        RemoveCloud();
        CloudLookAtCam();
        CloudMove();
    }

    void RemoveCloud()
    {
        float min_forwardDistance = ball.transform.localPosition.z;

        while (true)
        {
            // Any rearmost cloud more than 200 behind the ball is moved ahead of the frontmost
            // one, around the ball's x, and the ring start advances. This repeats until the
            // rearmost cloud is close enough.
            if (moveCloudArray[nearstIndex].localPosition.z < min_forwardDistance - REMOVE_DISTANCE_OFFSET)
            {
                SetCloudPos(moveCloudArray[nearstIndex], ball.transform.localPosition.x, GetLastCloudPosZ());
                nearstIndex++;

                if (nearstIndex >= moveCloudArray.Length)
                {
                    nearstIndex = 0;
                }
            }
            else
            {
                break;
            }
        }
    }

    float GetLastCloudPosZ()
    {
        int length = moveCloudArray.Length;
        int lastIndex = (nearstIndex + length - 1) % length;

        return moveCloudArray[lastIndex].localPosition.z;
    }

    void CloudMove()
    {
        Vector3 moveDir = Vector3.left * CLOUD_MOVE_SPEED * Time.deltaTime;

        for (int i = 0; i < moveCloudArray.Length; i++)
        {
            // Clouds drift left at 10 units per second in world space and jump right by 1120 once
            // they pass x -560.
            if (moveCloudArray[i].transform.position.x < -BORDER_WIDTH)
            {
                moveCloudArray[i].transform.position += Vector3.right * BORDER_WIDTH*2;
            }

            moveCloudArray[i].Translate(moveDir, Space.World);
        }
    }

    void SetCloudPos(Transform cloud, float ballPosX, float lastCloudPosZ)
    {
        // The int overload of Random.Range excludes its maximum, so x offsets run from -100 to 99
        // and z gaps from 400 to 599; the height uses floats, 60 to 100.
        float newPosX = ballPosX + UnityEngine.Random.Range(-100, 100);
        float newPosY = CLOUD_GENERATE_HEIGHT + UnityEngine.Random.Range(-20f, 20f);
        float newPosZ = lastCloudPosZ + UnityEngine.Random.Range(400, 600);

        cloud.localPosition = new Vector3(newPosX, newPosY, newPosZ);
    }

    void CloudLookAtCam()
    {
        for (int i = 0; i < moveCloudArray.Length; i++)
        {
            // The camera-from-ball direction has its x dropped, so the clouds turn toward the
            // camera only within the y-z plane.
            Vector3 camToPlayer = camTrans.localPosition - ballTrans.localPosition;
            camToPlayer.x = 0;
            moveCloudArray[i].rotation = Quaternion.FromToRotation(transform.forward, camToPlayer);
        }
    }
    #endregion
}
