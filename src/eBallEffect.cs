/// <summary>
/// Effect kinds passed to BallEffect.EffectOn/EffectOff: 1 shot, 21 normal flight, 22 nice
/// (perfect shot) flight, 31 landing, 32 nice landing.
/// </summary>
public enum eBallEffect
{
	SHOT_START = 1,
	TRAIL = 21,
	FEVER_END = 22,
	LANDING = 31,
	FEVER_LANDING = 32,
}
