/*
 * Fills this object's first two children with one caption per material, each showing an icon
 * loaded from Resources and the material name as text.
 */
using UnityEngine;
using UnityEngine.UI;

public class CaptionGenerator : MonoBehaviour {

	private string[] matArray;
	private Transform column1, column2;
	public GameObject matCaptionPrefab;
	
	void Start () {
		matArray = new string[]{
			"9kt gold",
			"18kt gold",
			"18kt certified artisanal gold",
			"alligator leather",
			"calf leather",
			"lamb leather",
			"pig leather",
			"cashmere wool",
			"wool",
			"silk",
			"cotton",
			"organic cotton",
			"bamboo",
			"brass",
			"EVA",
			"linen",
			"natural rubber",
			"synthetic rubber",
			"thermoplastic",
			"polyester",
			"recycled polyester",
			"natural stone diamond",
			"natural stone ruby",
			"synthetic stone ruby",
		};
		column1 = this.transform.GetChild(0);
		column2 = this.transform.GetChild(1);
		for (int i = 0; i < matArray.Length; i++) {
			GameObject currObj = Instantiate(matCaptionPrefab);
			// Even indices go to the first column and odd ones to the second, so the 24 names
			// split twelve each.
			if (i%2==0) {
				currObj.transform.SetParent(column1,false);
			} else {
				currObj.transform.SetParent(column2,false);
			}
			// The path lowercases the name, strips spaces and appends w, so "18kt gold" loads
			// "Images/icons/white/18ktgoldw".
			currObj.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/icons/white/"+matArray[i].ToLower().Replace(" ", string.Empty)+"w");
			currObj.transform.GetChild(1).GetComponent<Text>().text = matArray[i];
		}
	}
	
	void Update () {
	
	}
}
