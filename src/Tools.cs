/*
 * Static helpers for visibility and UI hit tests, quadratic Bezier points, UI flag masks,
 * conditional activation and Unix time conversion. The main camera and the Camera array for NGUI's
 * UI cameras are looked up on first use and cached for later calls; the array is built again when
 * the number of UI cameras changes.
 */
using System;
using UnityEngine;

public static class Tools  {
    private const int RAY_LENGTH = 10;
    private static Camera mainCam;
    private static Camera[] uiCam;
    public static bool IsGameObjectInCamera(Vector3 pos)
    {
        if(mainCam==null)
        {
            mainCam = Camera.main;
        }
        // Viewport x and y run from 0 to 1 across the view. z is the distance in front of the
        // camera in world units and is checked against the clip planes separately.
        Vector3 viewportPos = mainCam.WorldToViewportPoint(pos);

        Rect screen = new Rect(0, 0, 1, 1);

        bool isInScreen = screen.Contains(viewportPos);
        bool isInCam = false;
        if (viewportPos.z >= mainCam.nearClipPlane && viewportPos.z <= mainCam.farClipPlane)
        {
            isInCam = true;
        }

        return isInScreen && isInCam;
    }


    public static bool IsCurPointOverUI(Vector3 touchPos)
    {
        BetterList<UICamera>RootUICameras = UICamera.list ;

        if(uiCam==null || uiCam.Length != RootUICameras.size)//仅做数据初始化
        {
            int count=RootUICameras.size;
            uiCam = new Camera[count];
            for(int i=0;i<count;i++)
            {
                uiCam[i]=RootUICameras[i].GetComponent<Camera>();
            }
        }

        for(int i=0;i<RootUICameras.size;i++)
        {
            Ray ray = uiCam[i].ScreenPointToRay(touchPos);
            // The ray is 10 units long, and the UILayers mask lets it hit colliders on layer 9 only;
            // any hit counts as being over UI.
            if (Physics.Raycast(ray, RAY_LENGTH, UIManager.UILayers))
            {
                return true ;
            }
        }
        return false;
      
    }
    /// <summary>
    /// 根据起终点和一个影响因子算出在这样的情况下的一个贝塞尔曲线点
    /// </summary>
    /// <param name="startPoint">起点</param>
    /// <param name="middlePoint">影响因素</param>
    /// <param name="endPoint">结束点</param>
    /// <param name="factor">影响因子</param>
    /// <returns>贝塞尔曲线点</returns>
    public static Vector3 GetBezierPoint(Vector3 startPoint, Vector3 middlePoint, Vector3 endPoint, float factor)
    {
        float invFactor = 1 - factor;
        // Quadratic Bezier: factor 0 gives the start, 1 gives the end, and 0.5 gives 0.25 start +
        // 0.5 middle + 0.25 end.
        return invFactor * invFactor * startPoint + 2 * invFactor * factor * middlePoint + factor * factor * endPoint;
    }
    public static UIManager.UIType CloseTargetType(this UIManager.UIType type)
    {
        // Returns the current flags with this type's bits cleared, without storing them; current
        // 0110 and type 0010 give 0100.
        return UIManager.curUIType & ~type;
    }
    public static UIManager.UIType OpenTargetType(this UIManager.UIType type)
    {
        return UIManager.curUIType | type;
    }
    public static void SetActiveOnlyNotSame(this GameObject target, bool isActive)
    {
        if (UnityVersionUtil.IsActive(target) != isActive)
        {
            // Activation is applied to the object and its children only when the state differs.
            UnityVersionUtil.SetActiveRecursive(target, isActive);
        }
    }
    /// <summary>
    /// The click reaches method only while one of type's panels accepts input.
    /// </summary>
    public static void RegisterButtonMethod(this UIEventListener listener, UIEventListener.VoidDelegate method, UIManager.UIType type, bool playSound = false)
    {
        listener.onClick = delegate(GameObject button)
        {
            if ((UIManager.curUIType & type) != 0)
            {
                if (playSound)
                {
                    MonoSingleton<SoundManager>.Instance.PlayButtonEffect();
                }
                method(button);
            }
        };
    }
    public static void PlayFowardFromBeginning(this UITweener tweener)
    {
        tweener.ResetToBeginning();
        tweener.tweenFactor = 0;
        tweener.PlayForward();
    }
    public static void PlayReverseFromBeginning(this UITweener tweener)
    {
        tweener.ResetToBeginning();
        tweener.tweenFactor = 1;
        tweener.PlayReverse();
    }
    /// <summary>
    /// Steps the flight that AddForce(force) would start, with acceleration on top of gravity, and
    /// returns the last position; duration counts the steps until y drops below 0, or maxSteps.
    /// </summary>
    public static Vector3 CalculateMovement(this Rigidbody rigidbody, int maxSteps, float stepsPerSecond, Vector3 acceleration, Vector3 force, out int duration)
    {
        float timeStep = 1 / stepsPerSecond;
        // AddForce gives force / mass * fixedDeltaTime of speed on the next physics step; each step
        // then adds gravity and damps by the drag, as RoadManager.GetTargetZPos does.
        Vector3 velocity = rigidbody.velocity + force / rigidbody.mass * Time.fixedDeltaTime;
        float dragMultiple = 1 - timeStep * rigidbody.drag;
        Vector3 position = rigidbody.position;
        duration = maxSteps;
        for (int i = 0; i < maxSteps; i++)
        {
            velocity = (velocity + (Physics.gravity + acceleration) * timeStep) * dragMultiple;
            position += velocity * timeStep;
            if (position.y < 0)
            {
                duration = i + 1;
                break;
            }
        }
        return position;
    }
    /// <summary>
    /// 把服务器传回的UNIXTIME转换成当地DataTime时间
    /// </summary>
    /// <param name="unixTime"></param>
    /// <returns></returns>
    public static System.DateTime ChangeUnixTimeToDataTime(int unixTime)
    {
        // Adds the seconds to the epoch after it is moved into local time by the current zone's
        // offset, so 3600 is one hour past that local epoch.
        return TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)).AddSeconds(unixTime);
    }
    /// <summary>
    /// 把当地DateTime转换成UNIXTIME
    /// </summary>
    /// <param name="dateTime"></param>
    /// <returns></returns>
    public static int ChangeDataTimeToUnixTimeStamp(System.DateTime dateTime)
    {
        System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        // Uses the same local epoch as the reverse conversion, and the int cast drops fractional
        // seconds.
        return (int)(dateTime - startTime).TotalSeconds;
    }
}
