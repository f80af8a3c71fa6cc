// Stand-in for the NGUI interface kit's widgets and drag parts that the game uses. Nothing is
// drawn: a widget keeps its values for the game and the host to read. Not the kit's code.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
}

public class UISprite : MonoBehaviour
{
	public string spriteName = string.Empty;
	public Color color = new Color(1f, 1f, 1f);

	/// <summary>
	/// Sizes the widget to its sprite; the art is not here, so the size stays.
	/// </summary>
	public void MakePixelPerfect()
	{
	}
}

/// <summary>
/// Lays its children out in one column, a cell under the other.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public float cellHeight = 100f;

	public void Reposition()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).localPosition = new Vector3(0f, -i * cellHeight, 0f);
		}
	}
}

public class UIDraggableCamera : MonoBehaviour
{
}

/// <summary>
/// Lets a drag on its object move the draggable camera.
/// </summary>
public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
		{
			go.SetActive(state);
		}
	}

	/// <summary>
	/// A copy of the prefab under the parent, at the parent's place.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(0f, 0f, 0f);
		return go;
	}
}
