using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen-side handler for a survival room; it owns the sender component that pushes this device's
/// player record.
/// </summary>
public class SurvivalGameManager : MonoBehaviour
{
	public Text remainPlayer;
	public Text remainTime;
	public Text nextWave;
	public Text currentWave;
	public Text battleLeader;
	
	private PushDataPvPSurvivalBehaviour mPushDataPvPSurvivalBehaviour;
	private void Awake()
	{
		// The sender is added at runtime, so PingAndGetInfo must not run before Awake.
		mPushDataPvPSurvivalBehaviour = gameObject.AddComponent<PushDataPvPSurvivalBehaviour>();
	}
	/// <summary>
	/// Đẩy thông tin người chơi lên server
	/// </summary>
	public void PingAndGetInfo()
	{
		// Every ping reports wave 1 and falls back to "NoName" when no name is saved.
		PvPSurvivalUser player = new PvPSurvivalUser()
		{
			id = SyncUtils.GetDeviceId(),
			name = PlayerPrefs.GetString("NameUser", "NoName"),
			wave = 1
		};
		mPushDataPvPSurvivalBehaviour.Send(player);
	}
	
	/// <summary>
	/// Nhận thông tin trả về từ server
	/// </summary>
	/// <param name="battleInfo"></param>
	public void OnReceivePingData(PvPSurvivalRoom battleInfo)
	{
	}
	
	public void UpdateBattleState()
	{
		
	}
	
	/// <summary>
	/// Khi thắng game
	/// </summary>
	public void WinGame()
	{
	}
	
	/// <summary>
	/// Khi chết hẳn
	/// </summary>
	public void LoseGame()
	{
	}
	
	/// <summary>
	/// Builds the same record as PingAndGetInfo; the id comes from the device, so one device maps
	/// to one survival user.
	/// </summary>
	public static PvPSurvivalUser GetSuvivalUserInfo()
	{
		PvPSurvivalUser player = new PvPSurvivalUser()
		{
			id = SyncUtils.GetDeviceId(),
			name = PlayerPrefs.GetString("NameUser", "NoName"),
			wave = 1
		};

		return player;
	}
}
