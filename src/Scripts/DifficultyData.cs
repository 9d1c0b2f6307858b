/*
 * An unchangeable set of paddle tuning values. highestDistXFromEnPaddle is the table width times
 * skillPercent/100, clamped to the range from 0 to the table width. For example, a skillPercent of
 * 20 gives 0.2 of the width, and 170 is clamped to the full width. The copy constructor
 * recalculates that distance against the table of the GameScript2 it is given.
 */
using UnityEngine;

public class DifficultyData
{
	public float velMagLimit { get; private set; }
	public Vector3 accelLimits { get; private set; }
	public float maxEnergy { get; private set; }
	public float energyRecRate { get; private set; }
	public float energyDrainRate { get; private set; }
	public float skillPercent { get; private set; }
	public float highestDistXFromEnPaddle { get; private set; }
	public float minVelMagLimit { get; private set; }
	public Vector3 spinObjAccel { get; private set; }
	public DifficultyData(float velMagLimit, float minVelMagLimit, Vector3 accelLimits, float maxEnergy, float energyRecRate, float energyDrainRate, 
		float skillPercent,Vector3 spinObjAccel,GameScript2	gS2)
	{
		this.velMagLimit = velMagLimit;
		this.accelLimits = accelLimits;
		this.maxEnergy = maxEnergy;
		this.energyRecRate = energyRecRate;
		this.energyDrainRate = energyDrainRate;
		this.skillPercent = skillPercent;
		this.highestDistXFromEnPaddle =Mathf.Clamp(gS2.tableBounds.size.x*skillPercent/100.0f,0,gS2.tableBounds.size.x);
		this.minVelMagLimit = minVelMagLimit;
		this.spinObjAccel = spinObjAccel;
	}
	public DifficultyData(DifficultyData d,GameScript2	gS2)
	{
		this.velMagLimit = d.velMagLimit;
		this.accelLimits = d.accelLimits;
		this.maxEnergy = d.maxEnergy;
		this.energyRecRate = d.energyRecRate;
		this.energyDrainRate = d.energyDrainRate;
		this.skillPercent = d.skillPercent;		
		this.highestDistXFromEnPaddle =Mathf.Clamp(gS2.tableBounds.size.x*skillPercent/100.0f,0,gS2.tableBounds.size.x);
		this.minVelMagLimit = d.minVelMagLimit;
		this.spinObjAccel = d.spinObjAccel;
	}
}
