/// <summary>
/// Plain data: three per-difficulty speeds and two reach radii, no methods.
/// </summary>
public class AIScript {
	public float aiSpeedEasy, aiSpeedMedium, aiSpeedHard;
	public float reachRadX, reachRadY;
}
