using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Component on the "DialogManagerObject" of the menu and game scenes: a stack of modal dialogs.
/// DialogList holds the dialogs on screen; while it is not empty the owner (Game, MatchGame,
/// ScreenManager) takes no input. Closed dialogs are kept hidden for reuse through
/// GetHiddenDialogIndex and DisplayDialog. The Restart and Next buttons only set LevelRestart and
/// LoadNextLevel; the owner acts on them once the list is empty.
/// </summary>
public class DialogManager : MonoBehaviour
{
	private List<Dialog> m_dialogList = new List<Dialog>();
	private List<Dialog> m_hiddenDialogList = new List<Dialog>();

	private bool m_levelRestart = false;
	private bool m_loadNextLevel = false;
	private LevelOrientation m_orientationSelected = LevelOrientation.NONE;
	private MonsterType m_monsterCaughtType = MonsterType.NONE;

	void Update()
	{
		// only the top dialog takes input
		if (m_dialogList.Count != 0)
		{
			Dialog dialog = m_dialogList[m_dialogList.Count - 1];
			if (dialog.Update())
			{
				dialog.Show(false, Dialog.Orientation.NONE);
				m_dialogList.Remove(dialog);
				m_hiddenDialogList.Add(dialog);
			}
		}
	}

	public List<Dialog> DialogList
	{
		get { return m_dialogList; }
	}

	public void AddDialog(Dialog.Type type, Dialog.Orientation orientation, MonoBehaviour owner, int depth)
	{
		Dialog dialog = new Dialog(type, owner, depth, this);
		dialog.Show(true, orientation);
		m_dialogList.Add(dialog);
	}

	// index is one GetHiddenDialogIndex returned
	public void DisplayDialog(int index, Dialog.Orientation orientation)
	{
		Dialog dialog = m_hiddenDialogList[index];
		m_hiddenDialogList.RemoveAt(index);
		dialog.Show(true, orientation);
		m_dialogList.Add(dialog);
	}

	// -1 when no hidden dialog of this type exists
	public int GetHiddenDialogIndex(Dialog.Type type)
	{
		for (int i = 0; i < m_hiddenDialogList.Count; i++)
		{
			if (m_hiddenDialogList[i].DialogType == type)
			{
				return i;
			}
		}
		return -1;
	}

	public bool LevelRestart
	{
		get { return m_levelRestart; }
		set { m_levelRestart = value; }
	}

	public bool LoadNextLevel
	{
		get { return m_loadNextLevel; }
		set { m_loadNextLevel = value; }
	}

	public LevelOrientation OrientationSelected
	{
		get { return m_orientationSelected; }
		set { m_orientationSelected = value; }
	}

	// the monster that caught the hero last, shown by the lose dialog
	public MonsterType MonsterCaughtType
	{
		get { return m_monsterCaughtType; }
		set { m_monsterCaughtType = value; }
	}
}
