// How a spline's control points on both sides of a point are kept
public enum BezierControlPointMode
{
	Free,
	Aligned,
	Mirrored
}
