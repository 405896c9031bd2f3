using UnityEngine;
using DG.Tweening;

public class Basics : MonoBehaviour {

	public Transform cubeA, cubeB;

	void Start () {
		//put these lines anywhere, but preferably at the start of your game
		DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
		//example usage
		cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
		// Getter/setter form of the cubeA tween: moves by (-2, 2, 0) and back, endlessly.
		DOTween.To(()=> cubeB.position, x=> cubeB.position = x, new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
	}

}
