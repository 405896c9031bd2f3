/*
 * Animates one target through a DOTween sequence that plays four times, back and forth.
 */
using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour {
	public Transform target;

	void Start() {
		Sequence seq = DOTween.Sequence();
		seq.Append(target.DOMoveY(2, 1));
		seq.Join(target.DORotate(new Vector3(0, 135, 0), 1));
		seq.Append(target.DOScaleY(.2f, 1));
		// Duration() is 2 at this point, so this X move spans the whole sequence.
		seq.Insert(0, target.DOMoveX(4, seq.Duration()).SetRelative());
		seq.SetLoops(4, LoopType.Yoyo);
	}
}
