/*
 * Global static focus flag that starts true; nothing here changes it.
 */
using UnityEngine;

public class MyGameController
{
    //最初第一次进入游戏开始，该标志为true，当设备处于本游戏放置页面时该标志才为true，否则 false
    public static bool isFocus = true;
}
