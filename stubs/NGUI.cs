// Stand-in for NGUI (Tasharen's UI kit, not served here): the widgets the game's scripts use, called members only.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
}

public class UISprite : MonoBehaviour { }

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
}

public class UIPanel : MonoBehaviour { }

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition() => transform.localPosition = Vector3.zero;
}

public class UITable : MonoBehaviour
{
	public float cellHeight = 100f;

	/// <summary>Lays the shown children out in one column, top down.</summary>
	public void Reposition()
	{
		float y = 0f;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf) continue;
			child.localPosition = new Vector3(0f, y, 0f);
			y -= cellHeight;
		}
	}
}

public class UIWrapContent : MonoBehaviour
{
	public int itemSize = 100;

	// NGUI hands the item on to its initialize callback here; the game sets none.
	protected virtual void UpdateItem(Transform item, int index) { }
}
