/*
 * Shows a level's objective in a dialogue. On OK it resumes time, raises ShowControls with this
 * dialogue and turns on the shared gameplay controls.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectiveDialogueHandler : MonoBehaviour {

    #region Events
    public delegate void ShowGamePlayControls(GameObject dialogueReference);
    public static event ShowGamePlayControls ShowControls;
    #endregion

    #region Variables


    private string objectiveText;
    public Text objectiveTextField;
    public GameObject[] commoncontrols;
    public GameObject citymap;
    #endregion

    #region UnityFunctions
    void Start()
    {
        SoundManager.instance.PlayDialogueBoxSound();
    }
    #endregion

    #region CustomFunctions
    public void SetObjectiveText(string text)
    {
        objectiveText = text;
        objectiveTextField.text = objectiveText;
    }

    public void OkButtonClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        // Restores normal time before the controls return, so anything halted by a timeScale of 0
        // resumes.
        Time.timeScale = 1;
        if (ShowControls != null)
        {
            ShowControls(this.gameObject);
        }

        for (int i = 0; i < commoncontrols.Length; i++)
        {
            commoncontrols[i].SetActive(true);
        }

        // Levels 2, 4 and 6 hide commoncontrols[1] after all controls were enabled, so the array
        // needs at least two entries. These are the same levels LevelSelectionScript sends
        // straight to GamePlay.
        if (GameConstants.currentLevel == 6 || GameConstants.currentLevel == 2 || GameConstants.currentLevel == 4)
        {
            commoncontrols[1].SetActive(false);
        }
    }

    #endregion
}
