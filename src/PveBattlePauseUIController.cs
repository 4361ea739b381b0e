/*
 * Pause dialog for a battle. Awake fills the labels from the string table and binds the four
 * buttons, and each button only raises OnPauseUIButtonEvent with its EButtonType. ShowPauseUI
 * activates the dialog, writes the wave numbers and syncs the sound and music toggles from
 * PlayerPrefs. The dialog never writes those prefs, so the toggles show the stored values as of
 * the last call to the Update methods.
 */
using Quaterex.ProjectM.LogicData;
using UnityEngine;


public class PveBattlePauseUIController : MonoBehaviour
{
    public enum EButtonType
    {
        GameSound = 0,
        GameMusic,
        QuitGame,
        ResumeGame
    }

    public delegate void OnPauseUIButtonHandler(EButtonType _type);

    /// <summary>
    /// Null after ClearContext. Each click handler checks for null, so a click with no listener
    /// does nothing.
    /// </summary>
    public event OnPauseUIButtonHandler OnPauseUIButtonEvent = null;

    [AutoBind("PauseTitle/LabelPause")]
    public UILabel labelDlgTitle;
    [AutoBind("SoundEffectButton/UnSelectedIcon")]
    public UISprite spriteSoundUnchecked;
    [AutoBind("MusicButton")]
    public UIButton btnMusic;
    [AutoBind("MusicButton/LabelMusic")]
    public UILabel labelMusic;
    [AutoBind("MusicButton/UnSelectedIcon")]
    public UISprite spriteMusicUnchecked;
    [AutoBind("SoundEffectButton")]
    public UIButton btnSound;
    [AutoBind("SoundEffectButton/LabelSound")]
    public UILabel labelSound;
    [AutoBind("WaveInfo/LabelWaveTitle")]
    public UILabel labelWaveTitle;
    [AutoBind("WaveInfo/TotalWaveValueLable")]
    public UILabel labelTotalWaveCount;
    [AutoBind("WaveInfo/CurrentWaveValueLable")]
    public UILabel labelCurrentWave;
    [AutoBind("QuitButton")]
    public UIButton btnQuitGame;
    [AutoBind("QuitButton/LabelQuit")]
    public UILabel labelQuitGame;
    [AutoBind("ResumeButton")]
    public UIButton btnResumeGame;
    [AutoBind("ResumeButton/LabelResume")]
    public UILabel labelResumeGame;

    /// <summary>
    /// The wave index is zero-based and shown one-based: index 2 of 5 shows 3 and 5.
    /// </summary>
    public void ShowPauseUI(int _currentWaveIndex, int _totalWaveCount)
    {
        NGUITools.SetActive(gameObject, true);
        
        labelCurrentWave.text = string.Format("{0}", _currentWaveIndex + 1);
        labelTotalWaveCount.text = string.Format("{0}", _totalWaveCount);
        UpdateSoundButtonState();
        UpdateMusicButtonState();
    }

    public void HidePauseUI()
    {
        NGUITools.SetActive(gameObject, false);
    }

    public void UpdateSoundButtonState()
    {
        // check sound state
        int gameSoundState = PlayerPrefs.GetInt("GameSound", 1);
        // A missing key reads as 1, so sound counts as on by default. The toggle is set true only
        // for a stored 1, and any other value shows false.
        spriteSoundUnchecked.GetComponent<UIToggle>().value = gameSoundState == 1;
    }

    public void UpdateMusicButtonState()
    {
        // check music state
        int gameMusicState = PlayerPrefs.GetInt("GameMusic", 1);
        // Same rule as sound, under the GameMusic key.
        spriteMusicUnchecked.GetComponent<UIToggle>().value = gameMusicState == 1;
    }

    /// <summary>
    /// Only the subscribers are cleared. The button bindings from Awake stay, so later clicks are
    /// ignored until a listener subscribes again.
    /// </summary>
    public void ClearContext()
    {
        OnPauseUIButtonEvent = null;
    }

    /// <summary>
    /// Labels are read from the string table once, so table changes after Awake are not shown.
    /// onClick is assigned rather than added to, so each button keeps exactly one handler from
    /// here.
    /// </summary>
    void Awake()
    {
        // Init text
        labelDlgTitle.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo(@"BattlePauseUI_TitlePause", string.Empty).Value;
        labelWaveTitle.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo(@"BattlePauseUI_CurrentWave", string.Empty).Value;
        labelMusic.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo(@"BattlePauseUI_GameMusic", string.Empty).Value;
        labelSound.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo(@"BattlePauseUI_GameSound", string.Empty).Value;
        labelQuitGame.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo(@"BattlePauseUI_QuitGame", string.Empty).Value;
        labelResumeGame.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo(@"BattlePauseUI_ResumeGame", string.Empty).Value;
        
        // Bind click event
        UIEventListener.Get(btnQuitGame.gameObject).onClick = onButtonQuitTouched;
        UIEventListener.Get(btnResumeGame.gameObject).onClick = onButtonResumeTouched;
        UIEventListener.Get(btnSound.gameObject).onClick = onButtonGameSoundTouched;
        UIEventListener.Get(btnMusic.gameObject).onClick = onButtonGameMusicTouched;
    }

    void Start() 
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// The clicked object is ignored; which handler runs is what identifies the button.
    /// </summary>
    private void onButtonQuitTouched(GameObject _obj)
    {
        if (OnPauseUIButtonEvent != null)
        {
            OnPauseUIButtonEvent.Invoke(EButtonType.QuitGame);
        }
    }

    private void onButtonResumeTouched(GameObject _obj)
    {
        if (OnPauseUIButtonEvent != null)
        {
            OnPauseUIButtonEvent.Invoke(EButtonType.ResumeGame);
        }
    }

    private void onButtonGameSoundTouched(GameObject _obj)
    {
        if (OnPauseUIButtonEvent != null)
        {
            OnPauseUIButtonEvent.Invoke(EButtonType.GameSound);
        }
    }

    private void onButtonGameMusicTouched(GameObject _obj)
    {
        if (OnPauseUIButtonEvent != null)
        {
            OnPauseUIButtonEvent.Invoke(EButtonType.GameMusic);
        }
    }

}
