using UnityEngine;
using DG.Tweening;

public class TestShake : MonoBehaviour {

    public bool Isrun;
    public Tweener shakeTween;
    public float duration = 0.5f;
    public float stringth = 0.3f;
    public int vibrato = 15;
    public float random = 90;

	void Start () {
	}
	
	void Update () {
        if (Isrun)
        {
            // A new tweener is created on each trigger with auto-kill turned off, and shakeTween
            // holds only the latest one, so the previous one is killed first.
            if (shakeTween != null)
            {
                shakeTween.Kill();
            }
            shakeTween = transform.DOShakePosition(duration, stringth, vibrato, random, false, true).SetAutoKill(false).Pause();
            shakeTween.Restart(true);
            // Clearing the flag makes a single true value start exactly one shake.
            Isrun = false;
        }
        

	}

}
