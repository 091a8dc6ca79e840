using UnityEngine;

/// <summary>
/// A row of tabs or a grid of cells with one marked cell: gridSelection holds the mark of each
/// cell, and SelectGrid(n) shows the mark of cell n and hides the others.
/// </summary>
public class GridBox : MonoBehaviour
{
	public GameObject[] gridSelection;

	public void SelectGrid(int id)
	{
		for (int i = 0; i < gridSelection.Length; i++)
		{
			if (gridSelection[i])
			{
				gridSelection[i].SetActive(i == id);
			}
		}
	}
}
