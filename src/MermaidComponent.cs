using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MermaidComponent : MonoBehaviour
{
	//cate o imagine pentru fiecare categorie, null unde scena nu are categoria
	public List<Image> Images;
}
