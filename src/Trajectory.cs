using UnityEngine;

public class Trajectory : MonoBehaviour 
{
	/// <summary>
	/// 時間演算用,軌道の表示を1秒とする
	/// </summary>
	private const float TIMESTEP = 50f;

	private int maxStepCount = 150;
	
	/// <summary>
	/// 走る時間調整速度最大
	/// </summary>
	private float RunDurationSpeedCap = 3.5f;

	/// <summary>
	///　現在の走る速度(1で通常の速度。値が高いほど早くなる)
	/// </summary>
	private float TimeMultiplier = 1.0f;

	/// <summary>
	/// 走る時間調整速度最低
	/// </summary>
	private float minTimeSpeed = 0.8f;

	/// <summary>
	/// 弾道を作る関数を呼ばず、強制的にスピードを1に戻す(吹っ飛び終了後の呼び出し用)
	/// </summary>
	public void Reset()
	{
		// Resetting only the multiplier is not enough, because Time.timeScale is global and keeps
		// slowing or speeding every other object until it is set back here.
		TimeMultiplier = 1.0f;
		Time.timeScale = 1.0f;
	}

	/// <summary>
	/// 設定した走る時間に調整する
	/// </summary>
	/// <param name="rigidbody">Rigidbody.</param>
	/// <param name="force">Force.</param>
	/// <param name="targetDuration">Target duration.</param>
	public void ScaleTimeToSpeed( Rigidbody rigidbody, Vector3 force, int targetDuration )
	{
		// The clamp keeps the rate between 0.8 and 3.5; for example, a predicted duration of 100
		// with a target of 50 gives 2.0, and 500 with a target of 50 gives 10, which is capped to
		// 3.5.
		int duration;
		// 予測線を引く関数
		Vector3 lastPos = rigidbody.CalculateMovement( maxStepCount, TIMESTEP, Vector3.zero, force, out duration );
		// 走る速度を調整
		TimeMultiplier = Mathf.Min( RunDurationSpeedCap, Mathf.Max(minTimeSpeed, (float)duration / targetDuration ));
        // 走る速度を代入
		Time.timeScale = TimeMultiplier;
	}

	void Start()
	{
		TimeMultiplier = 1.0f;
	}
}
