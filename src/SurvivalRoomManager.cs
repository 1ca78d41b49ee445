/*
 * Joins a PvP survival room. Awake adds the JoinPvPSurvivalBehaviour, and ClickJoinRoom sends the
 * device-based user id and name with room index 1. Replies go to OnJoinRoomSuccess or
 * OnJoindRoomFaild.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class SurvivalRoomManager : MonoBehaviour
{
	public JoinPvPSurvivalBehaviour mJoinPvPSurvivalBehaviour;
	private void Awake()
	{
		mJoinPvPSurvivalBehaviour = gameObject.AddComponent<JoinPvPSurvivalBehaviour>();
	}

	public void ClickJoinRoom()
	{
		var user = SurvivalGameManager.GetSuvivalUserInfo();
		int roomIndex = 1;
		mJoinPvPSurvivalBehaviour.Send(user.id, user.name, roomIndex, OnJoinRoomSuccess, OnJoindRoomFaild);
	}
	
	public void OnJoinRoomSuccess(JoinPvPSurvivalResponse roomData)
	{
	}

	public void OnJoindRoomFaild(string error)
	{
	}
}
