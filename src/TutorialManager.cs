/*
 * Runs the in-game tutorial: it shows localized dialog lines from dialogMsg in order, points out a
 * falling bonus item, and slows the game while a message is up. Start schedules the first message,
 * and CheckShowTutorialWithItem hands over a bonus whose position Update then follows each frame.
 * When that bonus drops low enough, Update shows the next line and pauses once. HideTutorial
 * clears the tutorial visuals, re-enables the boss for type 6 bonuses and restores normal time.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
	public GameObject modeText;

	public GameObject levelText;

	public Transform bonusEffect;

	public TextMesh tutorialTextMesh;

	public Text beybeyText;

	public RectTransform tutorialTextRect;

	public string[] dialogMsg;

	public GameObject hand;

    public bool checkFirstTouch = true;

    private Transform tutorialBonusTran;

	private int dialogIndex;

	private float scale;

	private bool showingMsg;

	private BonusController bonus;

	private bool isShowFisrtTutorial;

	private Player mPlayer;

	private void Start()
	{
		this.mPlayer = UnityEngine.Object.FindObjectOfType<Player>();
		// Invoke runs on scaled time, so the delay stretches if timeScale is lowered first.
		base.Invoke("ShowFirstTutorial", 1.6f);
	}

	public void ShowText(bool active)
	{
		if (this.modeText != null)
		{
			this.modeText.SetActive(active);
			this.levelText.SetActive(active);
		}
	}

	public void CheckShowTutorialWithItem(BonusController _bonus)
	{
		this.bonus = _bonus;
		this.tutorialBonusTran = _bonus.gameObject.transform;
	}

	private void Update()
	{
		if (this.tutorialBonusTran != null)
		{
			this.bonusEffect.position = this.tutorialBonusTran.position;
			Vector3 position = this.tutorialBonusTran.position;
			// Shifts the text and picks its anchor by horizontal band. A position exactly at
			// -0.84, 0, 1 or 1.61 matches no band, so it keeps the previous anchor with no shift.
			if (position.x <= -2.669279f)
			{
				position.x += 0.5f;
				this.tutorialTextMesh.anchor = TextAnchor.MiddleLeft;
			}
			else if (position.x < -1.76f)
			{
				position.x -= 0.5f;
				this.tutorialTextMesh.anchor = TextAnchor.MiddleLeft;
			}
			else if (position.x < -0.84f)
			{
				position.x += 0.4f;
				this.tutorialTextMesh.anchor = TextAnchor.MiddleCenter;
			}
			else if (position.x > -0.84f && position.x < 0f)
			{
				this.tutorialTextMesh.anchor = TextAnchor.MiddleCenter;
			}
			else if (position.x > 0f && position.x < 1f)
			{
				position.x -= 0.4f;
				this.tutorialTextMesh.anchor = TextAnchor.MiddleCenter;
			}
			else if (position.x > 1f && position.x < 1.61f)
			{
				position.x += 0.5f;
				this.tutorialTextMesh.anchor = TextAnchor.MiddleRight;
			}
			else if (position.x > 1.61f)
			{
				position.x += 0.2f;
				this.tutorialTextMesh.anchor = TextAnchor.MiddleRight;
			}
			// The text sits 1.5 units below the bonus.
			position.y -= 1.5f;
			this.tutorialTextMesh.transform.position = position;
		}
		// showingMsg makes this fire once per bonus, until HideTutorial clears it.
		if (this.tutorialBonusTran != null && this.showingMsg != true && this.tutorialBonusTran.position.y <= -0.5f)
		{
			this.showingMsg = true;
			this.ShowNextMessage();
			this.Pause();
		}
	}

	private void Pause()
	{
		TSingleton<GameContext>.Instance.pauseTime = Time.realtimeSinceStartup;
		if (this.mPlayer.isDieOnTutorial)
		{
			this.mPlayer.RealiveOnTutorial();
		}
		// Slows time to a tenth rather than stopping it, so scaled motion continues slowly.
		Time.timeScale = 0.1f;
		TSingleton<GameContext>.Instance.isPause = true;
	}

	public void Resume()
	{
		Time.timeScale = 1f;
		TSingleton<GameContext>.Instance.isPause = false;
	}

	public void ShowFirstTutorial()
	{
		this.isShowFisrtTutorial = true;
		this.dialogIndex = 0;
		this.hand.SetActive(true);
		this.ShowNextMessage();
	}

	public void ShowBeyBeyMessage()
	{
		// Reads the entry at dialogIndex without advancing it, so after ShowNextMessage it shows
		// the following line.
		this.beybeyText.text = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(this.dialogMsg[this.dialogIndex]);
		this.beybeyText.gameObject.SetActive(true);
	}

	public void ShowNextMessage()
	{
		this.tutorialTextMesh.text = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(this.dialogMsg[this.dialogIndex]);
		this.tutorialTextMesh.gameObject.SetActive(true);
		if (this.tutorialBonusTran != null || this.isShowFisrtTutorial)
		{
			this.bonusEffect.gameObject.SetActive(true);
		}
		else
		{
			this.bonusEffect.gameObject.SetActive(false);
		}
		// Each call uses up one line, so calls are limited by the length of dialogMsg.
		this.dialogIndex++;
	}

	public void HideTutorial()
	{
		// Type 6 bonuses turn the boss's actions and damage back on.
		if (this.bonus != null && this.bonus.type == 6)
		{
			MGBossController mGBossController = UnityEngine.Object.FindObjectOfType<MGBossController>();
			if (mGBossController != null)
			{
				mGBossController.actionsEnabled = true;
				mGBossController.canTakeDamage = true;
			}
		}
		this.isShowFisrtTutorial = false;
		this.tutorialBonusTran = null;
		this.showingMsg = false;
		this.hand.SetActive(false);
		this.tutorialTextMesh.gameObject.SetActive(false);
		this.beybeyText.gameObject.SetActive(false);
		this.bonusEffect.gameObject.SetActive(false);
		this.Resume();
	}
}
