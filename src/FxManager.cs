/*
 * Places and plays the game's particle effects, only when QualityManager.WillShowFx. World effects
 * go to the point given; UI effects take a viewport position, put into the world through the UI
 * camera.
 */
using UnityEngine;

public class FxManager : MonoSingleton<FxManager>
{
    public ParticleSystem GoldFx;
    public ParticleSystem DoubleGoldFx;
    public ParticleSystem SmokeFx;
    public ParticleSystem BounceFx;
    public ParticleSystem HitCameraFx;
    public ParticleSystem UpgradeFireworks;
    public ParticleSystem Fireworks;
    public ParticleSystem BigFireworks;
    public ParticleSystem ColorRibbon;
    public ParticleSystem ColorRibbonLow;
    public ParticleSystem RotateFx;
    public ParticleSystem RotateFxLow;

    protected override void Init()
    {
    }

    public void NormalGoldFxShow()
    {
        PlayFx(GoldFx);
    }

    public void DoubleGoldFxShow()
    {
        PlayFx(DoubleGoldFx);
    }

    public void ShowSmokeFx(Vector3 pos)
    {
        SmokeFx.transform.position = pos;
        PlayFx(SmokeFx);
    }

    /// <summary>
    /// The bounce effect stands on the contact point, its up along the contact normal.
    /// </summary>
    public void ShowBounce(Vector3 point, Vector3 normal)
    {
        BounceFx.transform.position = point;
        BounceFx.transform.rotation = Quaternion.FromToRotation(Vector3.up, normal);
        PlayFx(BounceFx);
    }

    public void PlayHitCamera()
    {
        PlayFx(HitCameraFx);
    }

    public void ShowUpgradeFireworks(Vector3 viewPos)
    {
        PlayFxAtView(UpgradeFireworks, viewPos);
    }

    public void ShowFireworks(Vector3 viewPos, bool isBig)
    {
        PlayFxAtView(isBig ? BigFireworks : Fireworks, viewPos);
    }

    public void ColorRibbonShow()
    {
        PlayFx(ColorRibbon);
    }

    public void ColorRibbonShowLow()
    {
        PlayFx(ColorRibbonLow);
    }

    public void RotateFxShow()
    {
        PlayFx(RotateFx);
    }

    public void RotateFxShowLow()
    {
        PlayFx(RotateFxLow);
    }

    /// <summary>
    /// Only x and y move; the effect keeps the depth it has in the scene.
    /// </summary>
    void PlayFxAtView(ParticleSystem fx, Vector3 viewPos)
    {
        Vector3 pos = MonoSingleton<UIManager>.Instance.ui_camera.ViewportToWorldPoint(viewPos);
        pos.z = fx.transform.position.z;
        fx.transform.position = pos;
        PlayFx(fx);
    }

    void PlayFx(ParticleSystem fx)
    {
        if (!QualityManager.WillShowFx)
        {
            return;
        }
        UnityVersionUtil.SetActiveRecursive(fx.gameObject, true);
        fx.Play();
    }
}
