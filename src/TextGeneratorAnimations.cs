/*
 * Gives a letter optional iTween punch animations of scale and rotation, each run only when its
 * vector is non-zero. iTween's onStart messages call resetScale and resetRotation, so every punch
 * starts from unit scale and identity rotation. getTime reports the longer of the two durations,
 * which TextGenerator waits for before merging meshes.
 */
using UnityEngine;
using System.Collections;

public class TextGeneratorAnimations : MonoBehaviour {

	/**
	PUNCH SCALE
	PUNCH ROTATE
	**/
	//punch_letters_rotate_config
	public Vector3 _punchScale;
	public Vector3 _punchRotate;

	public Vector3 _originalScale;
	public Quaternion _originalRotation;
	
	public float _punchScaleTime = 1.1f;
	public float _punchRotateTime = 1.1f;

	void Start ()
	{
		_originalScale = transform.localScale;
		_originalRotation = transform.rotation;
	}

	public void executeAnimation(){
		if(_punchScale.magnitude > 0){
			Hashtable hash = iTween.Hash("amount", _punchScale , "time", _punchScaleTime,"name", this.gameObject.name, "onStart","resetScale");
			iTween.PunchScale(this.gameObject, hash);
		}
		if(_punchRotate.magnitude > 0){
			Hashtable hash = iTween.Hash("amount", _punchRotate , "time", _punchRotateTime,"name", this.gameObject.name, "onStart","resetRotation");
			iTween.PunchRotation(this.gameObject, hash);
		}
	}
	
	private void resetScale(){
		transform.localScale = Vector3.one;
	}
	
	private void resetRotation(){
		transform.localRotation = Quaternion.identity;
	}
	
	public float getTime(){
		float _tempTime;
		if(_punchScaleTime > _punchRotateTime){
			_tempTime = _punchScaleTime;
		}else{
			_tempTime = _punchRotateTime;
		}
		return _tempTime;
	}
	
}
