/*
 * Reads wearable sensor values through an Android Java class, returning 0 while that class reports
 * no connection. Each getter first calls FindSensorClass, which repeats the connection query and
 * keeps the class only while it is connected. The only state kept between calls is the last
 * query's result. GetAcceleration builds a vector from three such reads, and the script version is
 * a static constant that needs no Java call.
 */
using UnityEngine;

public class InteropWatch
{
	private bool m_isConnected;
	private AndroidJavaClass m_sensorClass;

	private static float s_scriptVersion = 1.0f;

	/// <summary>
	/// Runs before every Java read, so each getter repeats the connection query instead of trusting
	/// an earlier one.
	/// </summary>
	private void FindSensorClass()
	{
		AndroidJavaClass handHeld = new AndroidJavaClass("com/selmelix/androidwearsensors/HandHeld");
		if(handHeld == null)
		{
			m_sensorClass = null;
			return;
		}

		m_isConnected = handHeld.CallStatic<bool>("GetEffectiveConnexion");
		if(m_isConnected)
		{
			m_sensorClass = handHeld;
		}
		else
		{
			m_sensorClass = null;
		}
	}

	/// <summary>
	/// Each axis getter checks the connection again, so a disconnect partway through leaves the
	/// remaining axes at 0.
	/// </summary>
	public Vector3 GetAcceleration()
	{
		float x = GetXAxis();
		float y = GetYAxis();
		float z = GetZAxis();
		return new Vector3(x, y, z);
	}

	public float GetVersionLib()
	{
		FindSensorClass();
		if(m_sensorClass == null)
		{
			return 0.0f;
		}
		return m_sensorClass.CallStatic<float>("GetVersion");
	}

	public static float GetVersionLScript()
	{
		return s_scriptVersion;
	}

	public float GetAngleX()
	{
		FindSensorClass();
		if(m_sensorClass == null)
		{
			return 0.0f;
		}
		return m_sensorClass.CallStatic<float>("GetAngleX");
	}

	public float GetAngleY()
	{
		FindSensorClass();
		if(m_sensorClass == null)
		{
			return 0.0f;
		}
		return m_sensorClass.CallStatic<float>("GetAngleY");
	}

	public float GetXAxis()
	{
		FindSensorClass();
		if(m_sensorClass == null)
		{
			return 0.0f;
		}
		return m_sensorClass.CallStatic<float>("GetAccelGravX");
	}

	public float GetYAxis()
	{
		FindSensorClass();
		if(m_sensorClass == null)
		{
			return 0.0f;
		}
		return m_sensorClass.CallStatic<float>("GetAccelGravY");
	}

	public float GetZAxis()
	{
		FindSensorClass();
		if(m_sensorClass == null)
		{
			return 0.0f;
		}
		return m_sensorClass.CallStatic<float>("GetAccelGravZ");
	}
}
