/*
 * Fakes a loading bar that advances one percent per frame, so it fills after 100 frames. It then
 * hides itself, starts background music and shows the feature view unless the upgrade guide is
 * still pending.
 */
using UnityEngine;

public class UI_Loading : MonoBehaviour
{
    /// <summary>
    /// Static, so progress is shared and persists across instances.
    /// </summary>
    public static int curprogress;
    public static int tipsindex=0;

    public UISlider slider;
    public bool IsShowing;


    public void enable()
    {
        IsShowing = true;
        NGUITools.SetActive(gameObject, true);
    }

    void Update()
    {
        curprogress++;
        if (curprogress >= 100)
        {
            curprogress = 100;

        }
        slider.value = curprogress / 100f;

        if (curprogress >= 100)
        {
            disable();
        }

    }

    public void disable()
    {
        IsShowing = false;
        NGUITools.SetActive(gameObject, false);

        //初始化背景音乐
        MonoSingleton<SoundManager>.Instance.InitBgm();

        if (!PlayerPrefsManager.Guide_Upgrade)
            Platform.ShowFeatureView();
    }
}
