/*
 * Holds two parallel sets of combat modifiers, one for the character and one for the AI. Each set
 * covers crit rate and multiplier, lifesteal, dodge, flat attack bonus, a stacking attack bonus
 * and protection. The instance is created lazily and shared. Dodge and crit are decided by rolling
 * an integer from 0 to 999 against the rate times 1000. The stacking bonus grows on each attack
 * call until the matching Reset method sets it back to zero.
 */
using System;
using UnityEngine;

public class HaloManager
{
	public const int HALO_CRITICAL = 1;
	public const int HALO_VAMPIRE = 2;
	public const int HALO_DODGE = 3;
	public const int HALO_ATTACK_PLUS = 4;
	public const int HALO_ATTACK_SUPERIMPOSED = 5;
	
	/// <summary>
	/// critRate is a probability, and critAmt is a damage multiplier that only applies when it is
	/// greater than 1.
	/// </summary>
	private float critRate = 0;
	private float critAmt = 0;
	private float vampireAmt = 0;
	private float dodgeAmt = 0;
	private int attackPlusAmt = 0;
	private int attackSuperimposedAmt = 0;
	/// <summary>
	/// Grows by attackSuperimposedAmt on each CharacterAttack call; only ResetCharacterHalo clears
	/// it.
	/// </summary>
	private int attackSuperimposedAmtCurrent = 0;
	private float protectionAmt = 0;
	
	private float aiCritRate = 0;
	private float aiCritAmt = 0;
	private float aiVampireAmt = 0;
	private float aiDodgeAmt = 0;
	private int aiAttackPlusAmt = 0;
	private int aiAttackSuperimposedAmt = 0;
	private int aiAttackSuperimposedAmtCurrent = 0;
	private float aiProtectionAmt = 0;
	
	private static HaloManager _instance;
	
	private HaloManager()
	{
	}
	
	/// <summary>
	/// The constructor is private, so this lazily created object is the only instance.
	/// </summary>
	public static HaloManager GetInstance()
	{
		if(_instance == null)
		{
			_instance = new HaloManager();
		}
		return _instance;
	}
	
	public void InitCharacterHalo()
	{
		// Logs dodgeAmt as it is before UpdateCharacterHalo runs.
		Debug.Log("InitCharacterHalo dodgeAmt ="+dodgeAmt);
		UpdateCharacterHalo();
	}
	
	public void InitAIHalo()
	{
		UpdateAIHalo();
	}
	
	public void UpdateCharacterHalo()
	{
	}
	
	public void UpdateAIHalo()
	{
		
	}
	
	/// <summary>
	/// Returns every character modifier to its neutral zero, which turns off dodge, crit and the
	/// attack bonuses.
	/// </summary>
	public void ResetCharacterHalo()
	{
		critRate = 0;
		critAmt = 0;
		vampireAmt = 0;
		dodgeAmt = 0;
		attackPlusAmt = 0;
		attackSuperimposedAmt = 0;
		attackSuperimposedAmtCurrent = 0;
		protectionAmt = 0;
	}
	
	public void ResetAIHalo()
	{
		aiCritRate = 0;
		aiCritAmt = 0;
		aiVampireAmt = 0;
		aiDodgeAmt = 0;
		aiAttackPlusAmt = 0;
		aiAttackSuperimposedAmt = 0;
		aiAttackSuperimposedAmtCurrent = 0;
		aiProtectionAmt = 0;
	}
	
	public bool AIHaloDodge()
	{
		if(aiDodgeAmt <= 0)
		{
			return false;
		}
		else if(UnityEngine.Random.Range(0,1000)<aiDodgeAmt*1000)
		{
			return true;
		}
		return false;
	}

	public bool CharacterHaloDodge()
	{
		if(dodgeAmt <= 0)
		{
			return false;
		}
		else if(UnityEngine.Random.Range(0,1000)<dodgeAmt*1000)
		{
			return true;
		}
		return false;
	}
	
	public float AIHaloCritical()
	{
		// A return of 1 means damage is unchanged. For example, a rate of 0.1 with a multiplier of
		// 1.5 returns 1.5 on about 10% of calls.
		if(aiCritAmt <= 1)
		{
			return 1;
		}
		if(aiCritRate <= 0)
		{
			return 1;
		}
		if(UnityEngine.Random.Range(0,1000)<aiCritRate*1000)
		{
			return aiCritAmt;
		}
		return 1;
	}
	
	public float CharacterHaloCritical()
	{
		if(critAmt <= 1)
		{
			return 1;
		}
		if(critRate <= 0)
		{
			return 1;
		}
		if(UnityEngine.Random.Range(0,1000)<critRate*1000)
		{
			return critAmt;
		}
		return 1;
	}
	
	public float AIVampire()
	{
		return aiVampireAmt;
	}
	
	public float CharacterVampire()
	{
		return vampireAmt;
	}
	
	public int AIAttackPlusAmt()
	{
		return aiAttackPlusAmt;
	}
	
	public int CharacterAttackPlusAmt()
	{
		return attackPlusAmt;
	}
	
	public int AIAttackSuperimposedAmt()
	{
		// Returns the accumulated bonus, not the amount added per attack.
		return aiAttackSuperimposedAmtCurrent;
	}
	
	public int CharacterAttackSuperimposedAmt()
	{
		return attackSuperimposedAmtCurrent;
	}
	
	public void CharacterAttack()
	{
		// With attackSuperimposedAmt 2, three calls bring the current bonus to 6.
		attackSuperimposedAmtCurrent += attackSuperimposedAmt;
	}
	
	public float AIProtectionAmt()
	{
		return aiProtectionAmt;
	}
	
	public float CharacterProtectionAmt()
	{
		return protectionAmt;
	}
	
	public void AIAttack()
	{
		aiAttackSuperimposedAmtCurrent += aiAttackSuperimposedAmt;
	}
	
}
