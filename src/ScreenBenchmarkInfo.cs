using System;
using UnityEngine;

/// <summary>
/// Serializable lets Unity store these public fields with the prefab, by field name.
/// </summary>
[Serializable]
public struct ScreenBenchmarkInfo
{
	/// <summary>
	/// Screen information for benchmarking, never change the name of these
	/// variables or prefab data will be lost, they are used to calculate the
	/// display for scaling.
	/// </summary>
    public ScreenOrientation m_screenOrientation;
	public int m_screenWidth;
	public int m_screenHeight;
	public float m_screenAR;
}
