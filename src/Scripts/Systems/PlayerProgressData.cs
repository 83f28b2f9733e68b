/*
 * Keeps the player's progress in memory on one shared instance. PlayerLevel starts at 1 and the
 * others at 0; Money changes only through AddMoney, which also accepts negative amounts.
 */
using UnityEngine;

/// <summary>
/// プレイヤーの進行状況
/// </summary>
public class PlayerProgressData {
	public static PlayerProgressData Instance { get; } = new PlayerProgressData();

	public int StageLevel { get; set; }
	public int SelectMonster { get; set; }
	public int FertilizerLevel { get; set; }
	public int Money { get; private set; }
	public int PlayerLevel { get; set; } = 1;

	GameObject m_EquipWeapon;

	public void AddMoney(int money) {
		Money += money;
	}

	/// <summary>装備している武器(無ければnull)</summary>
	public GameObject GetEquipWeapon() {
		return m_EquipWeapon;
	}
}
