/*
 * Backs the custom level editor's buttons. It publishes a static instance, points each listed
 * canvas at the main camera in Awake, and cycles through target previews, showing one child of
 * targetPreviewParent at a time.
 */
using UnityEngine;

public class CustomEditorInterface : MonoBehaviour
{
	public static CustomEditorInterface instance;
	public Canvas[] canvases;
	public GameObject targetEditPanel;
	public GameObject targetPositionPanel;
	public GameObject targetAddButton;
	public GameObject targetPreviewParent;
	public int selectedPreviewIndex;
	public GameObject shuffleBodyPartsButton;
	public CharacterRandomizerSelect randomizer;

	private void Awake()
	{
		CustomEditorInterface.instance = this;
		foreach (Canvas canvas in this.canvases)
		{
			canvas.worldCamera = Camera.main;
		}
	}

	private void Update()
	{
	}

	public void BackToMenu()
	{
		LevelManager.ExitCustomLevel("Menu-LevelSelection");
	}

	public void AddTarget()
	{
		this.targetEditPanel.SetActive(true);
	}

	public void NextTargetPreview()
	{
		// Wraps past the last child back to 0; with three children, index 2 becomes 0.
		this.selectedPreviewIndex++;
		if (this.selectedPreviewIndex >= this.targetPreviewParent.transform.childCount)
		{
			this.selectedPreviewIndex = 0;
		}
		// Only the selected preview stays active; all the others are hidden.
		for (int i = 0; i < this.targetPreviewParent.transform.childCount; i++)
		{
			this.targetPreviewParent.transform.GetChild(i).gameObject.SetActive(i == this.selectedPreviewIndex);
		}
		// The shuffle body parts button is shown only while the first preview is selected.
		this.shuffleBodyPartsButton.SetActive(this.selectedPreviewIndex == 0);
	}

	public void PreviousTargetPreview()
	{
		// Wraps below 0 to the last child; with three children, index 0 becomes 2.
		this.selectedPreviewIndex--;
		if (this.selectedPreviewIndex < 0)
		{
			this.selectedPreviewIndex = this.targetPreviewParent.transform.childCount - 1;
		}
		for (int i = 0; i < this.targetPreviewParent.transform.childCount; i++)
		{
			this.targetPreviewParent.transform.GetChild(i).gameObject.SetActive(i == this.selectedPreviewIndex);
		}
		this.shuffleBodyPartsButton.SetActive(this.selectedPreviewIndex == 0);
	}

	public void ShuffleBodyParts()
	{
		this.randomizer.RandomizeAllCharacters();
	}

	public void PositionSelectedTarget()
	{
	}

	public void PushLayer()
	{
	}

	public void PullLayer()
	{
	}

	public void ResetLayer()
	{
	}

	public void DonePositioningTarget()
	{
	}

	public void SendTarget()
	{
	}
}
