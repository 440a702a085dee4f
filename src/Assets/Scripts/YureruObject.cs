/*
 * Rocks the object about the forward axis toward an angle set by the device's sideways tilt. It
 * speeds up as it moves and starts again slowly each time it reverses. Update runs GradientUpdate
 * every frame. cur_angle keeps the accumulated rotation, which GetGradientAngle returns, and
 * isYureru reports whether the object is still moving.
 */
using UnityEngine;

public class YureruObject : MonoBehaviour
{
	float gradient_Speed = 0.5f;
	float gradient_speedup_rate = 4.0f;
	float cur_angle;
	
	public float min_gradient_speed = 3.0f;
	public float max_gradient_speed = 6.0f;
	public float yureru_max_angle = 60.0f;
	
	const float plus_minus = 0.05235988f;
	
	enum GRADIENT_DIR
	{
		DIR_NONE,
		DIR_LEFT,
		DIR_RIGHT,
	}
	
	GRADIENT_DIR direction;
	
	bool bYureru;
	
	public YureruObject parentYureruObject;
	
	void Start ()
	{
		cur_angle = 0.0f;
		gradient_speedup_rate = Random.Range(min_gradient_speed, max_gradient_speed);
	}
	
	// Update is called once per frame
	void Update ()
	{
		GradientUpdate();
	}
	
	void GradientUpdate()
	{
		// Left OR Right 기울기 속도 변경 --> 일정 구간이후 반대방향으로 움직임 표현
		float angle = Input.acceleration.x * yureru_max_angle * Mathf.Deg2Rad; 
		
		// Within plus_minus radians of the target, the object holds still and its speed resets.
		if (cur_angle + plus_minus > angle && cur_angle - plus_minus < angle )
		{
			gradient_Speed = 0.5f;
			bYureru =false;
			return;
		}
		
		bYureru = true;
		
		if (angle > cur_angle)
		{
			// On reversal, the speed drops back to 0.5 and a new acceleration rate is drawn.
			// Example: speed 0.5, rate 4 and a 0.02 s frame give a speed of 0.58 and a step of
			// 0.0116.
			if (direction == GRADIENT_DIR.DIR_LEFT)
			{
				gradient_Speed = 0.5f;
				gradient_speedup_rate = Random.Range(min_gradient_speed, max_gradient_speed);
			}
			
			gradient_Speed += Time.deltaTime * gradient_speedup_rate;
			direction = GRADIENT_DIR.DIR_RIGHT;
			
			cur_angle += Time.deltaTime * gradient_Speed;


			transform.RotateAround(Vector3.forward, Time.deltaTime * gradient_Speed);
		}
		else
		{
			if (direction == GRADIENT_DIR.DIR_RIGHT)
			{
				gradient_Speed = 0.5f;
				gradient_speedup_rate = Random.Range(min_gradient_speed, max_gradient_speed);
			}
			
			gradient_Speed += Time.deltaTime * gradient_speedup_rate;
			direction = GRADIENT_DIR.DIR_LEFT;
			
			cur_angle -= Time.deltaTime * gradient_Speed;		
			
			transform.RotateAround(Vector3.forward, Time.deltaTime * -gradient_Speed);
		}
	}
	
	public float GetGradientAngle ()
	{
		return cur_angle;
	}
	
	public bool isYureru ()
	{
		return bYureru;
	}
}
