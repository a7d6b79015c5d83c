using UnityEngine;

/// <summary>
/// One row of the in-race position list.
/// </summary>
public class EliminationListItem : MonoBehaviour
{
    public int pos;

    public TextMesh posText;

    public TextMesh nameText;

    public GameObject eliminated;

    public void UpdateItem(CarIE car)
    {
        posText.text = pos.ToString();
        nameText.text = car.GetName();
    }

    public void Elimination()
    {
        eliminated.SetActive(true);
    }
}
