using UnityEngine;

public class LoadingScript : MonoBehaviour
{
	//true cat timp se incarca o scena
	public static bool CanLoad;
}
