/*
 * Callbacks a trigger receives as a player enters, stays and exits.
 */
using UnityEngine;

public interface IPlayerTrigger {

	void OnPlayerEnter(PlayerController player);
	void OnPlayerStay(PlayerController player);
	void OnPlayerExit(PlayerController player);

}
