/*
 * Holds one level's saved progress counters as plain public fields, all set in one step by the
 * constructor; the Serializable attribute lets Unity's serializer store and restore it.
 */
using UnityEngine;

[System.Serializable]
public class LevelDataStore {
	
	public bool HasCompleted;
	
	public int TotalAttempts;
	public int TotalFails;
	public int StarsUnlocked;
	
	public float TotalTimePlayed;
	public int TotalMoneyEarned;
	
	public LevelDataStore (bool CompletedState, int AttemptsState, int FailsState, int StarsState, float TimePlayedState, int MoneyEarnedState) {
	
		
		HasCompleted = CompletedState;
		
		TotalAttempts = AttemptsState;
		TotalFails = FailsState;
		StarsUnlocked = StarsState;
		
		TotalTimePlayed = TimePlayedState;
		TotalMoneyEarned = MoneyEarnedState;
		
	}
	
}
