/*
 * Builds text out of per-character meshes and reveals it one character at a time. Start prepares
 * line data and a holder object for merged meshes. A repeating Invoke of stringUpdate then places
 * each character of the current string as a child, reusing earlier children. changeChar picks each
 * character's mesh, and the layout is left-aligned or centred, with an optional iTween glide from
 * a spawner. When a string is done, stringUpdate cancels the invoke and changeString restarts it
 * after a delay for the next string, looping back to the first. Optionally, the finished letters
 * are baked into one mesh after their animations end.
 */
using UnityEngine;
using System.Collections;
using Object = UnityEngine.Object;

public class TextGenerator : MonoBehaviour
{
	
	
	public GameObject fontModel;
	public GameObject fontStyle;
	public Material fontMaterial;
	public GameObject _particleSystem;
	public GameObject _letterSpawner;
	public bool _keepParticles=false;
	public bool _animateMatching=false;
	public bool _centerAlign=false;
	public bool removeOldString=false;
	public bool _mergeMeshes=false;
	public string[] uString;
	public float _alignTime=0.0f;
	public float loopDelay;
	
	/// <summary>
	/// Index of the next character to place in the current string; it is also the child index that
	/// stringUpdate reuses or destroys.
	/// </summary>
	private int uLenght;
	private int uStringCounter;
	private int lineCounter;
	/// <summary>
	/// 1-based position of the current character in its line; it drives the fixed-spacing layouts,
	/// so a line's first letter lands at offset 0.
	/// </summary>
	private int letterCounter;
	private ParticleSystem _particles;
	private bool _updateAlign;
	public bool _preview = false;
	/// <summary>
	/// Index into _multiLine of the line being drawn; it runs across strings and is reset only on
	/// looping or in init.
	/// </summary>
	private int _allLineCounter;
	/// <summary>
	/// Length of every line of every string, in order, filled by calcLines; since _allLineCounter
	/// indexes it, all strings together may hold at most 256 lines.
	/// </summary>
	private float [] _multiLine = new float[256];
	private Transform _activeChar;
	private GameObject _combinedFrags;
	/// <summary>
	/// Set when a merge is scheduled; clearing it before the merge coroutine wakes cancels that
	/// merge.
	/// </summary>
	private bool _dueCombine;
	/// <summary>
	/// Left-aligned X offset of the previous character, pushed further by changeChar for characters
	/// that have no glyph.
	/// </summary>
	private float _previousPosX;



	/// <summary>
	/// RunOnAwake:  Enables continuous running or editor preview.
	/// StartDelay:  Delay before strings start appearing.
	/// NewCharDelay:  The delay between each new char.
	/// RemoveCharDelay:  The delay between removing each char - usually set to zero.
	/// NextStringDelay:  The delay between each string.
	/// LoopDelay: The delay between looping all the strings.
	/// CharDistance: Distance between chars.
	/// LineDistance: Distance between lines.
	/// LineBreakChar: The character used to indicate a line-break.
	/// MergeMeshes: Try to merge all meshes into one for each string.
	/// FontModel: The model file. Usually ASCII.
	/// FontStyle: Prefab containing the model, how it animates and how particles look.
	/// FontMaterial: Changes the material on the letters dynamically.
	/// </summary>
	public bool 	runOnAwake = true;
	public float 	startDelay = 0.5f;
	public float 	newCharDelay = 0.5f;
	public float 	removeCharDelay = 0.5f;
	public float 	nextStringDelay = 10.0f;
	public float 	charDistance = 0.3f;
	public float 	lineDistance = 0.3f;
	/// <summary>
	/// Only its first character is used to split lines, while stringUpdate compares each whole
	/// character string against it.
	/// </summary>
	private string 	_lineBreakChar = "|";





	//- Combine-------------------------------------------------------

	private IEnumerator combineMeshesCR(){
		// updateString and the start of the next string clear this flag; if that happens during
		// the waits below, the merge is skipped.
		_dueCombine = true;
		// Waits for the glide into place and then the style's longest punch, so the merged mesh
		// captures letters at rest.
		yield return new WaitForSeconds(_alignTime);
		TextGeneratorAnimations fontanim =fontStyle.gameObject.GetComponent<TextGeneratorAnimations>();
		if(fontanim!=null){
			float _animTime = fontanim.getTime();
			yield return new WaitForSeconds(_animTime);
		}
		// _combinedFrags is created at the world origin with no rotation, so combining with each
		// child's localToWorldMatrix reproduces the letters where they stand.
		if(_dueCombine){
			_combinedFrags.SetActive(true);
			
			// GetComponentsInChildren skips inactive children by default, so hidden characters are
			// left out of the merge.
			MeshFilter[] meshFilters = transform.GetComponentsInChildren<MeshFilter>();
			_combinedFrags.gameObject.GetComponent<MeshRenderer>().sharedMaterial = fontStyle.gameObject.GetComponent<MeshRenderer>().sharedMaterial;
			CombineInstance[] combine = new CombineInstance[meshFilters.Length];
			for(int i=0;i<meshFilters.Length;i++) {
				combine[i].mesh = meshFilters[i].transform.GetComponent<MeshFilter>().sharedMesh;
				combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
			}
			// Frees the previous merged mesh before assigning a fresh one, so repeated merges do
			// not pile up meshes.
			Object.Destroy(_combinedFrags.GetComponent<MeshFilter>().sharedMesh);
			_combinedFrags.GetComponent<MeshFilter>().mesh = new Mesh();
			_combinedFrags.GetComponent<MeshFilter>().sharedMesh.CombineMeshes(combine);
			// Hides and clears the individual letters so only the merged mesh shows; this also
			// cancels any pending Invoke.
			DeactivateAll();
		}
		
	}

	//- JSProxy
	private void combineMeshesJS(){
		// Merges at once with no waiting: a new holder receives the combined mesh, the letter
		// objects are destroyed immediately, and then the holder is parented under this object.
		_combinedFrags = new GameObject();
		_combinedFrags.AddComponent<MeshFilter>();
		_combinedFrags.AddComponent<MeshRenderer>();
		_combinedFrags.name = "TG["+uString[0]+"]";
		_combinedFrags.SetActive(true);
		MeshFilter[] meshFilters = transform.GetComponentsInChildren<MeshFilter>();
		_combinedFrags.gameObject.GetComponent<MeshRenderer>().sharedMaterial = fontStyle.gameObject.GetComponent<MeshRenderer>().sharedMaterial;
		CombineInstance[] combine = new CombineInstance[meshFilters.Length];
		for(int i=0;i<meshFilters.Length;i++) {
			combine[i].mesh = meshFilters[i].transform.GetComponent<MeshFilter>().sharedMesh;
			combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
		}
		_combinedFrags.GetComponent<MeshFilter>().mesh = new Mesh();
		_combinedFrags.GetComponent<MeshFilter>().sharedMesh.CombineMeshes(combine);
		// Runs before the holder is parented, so the holder is not among the destroyed children.
		DestroyAllImmediate();
		_combinedFrags.transform.parent = this.transform;
	}


	private void combineMeshes(){
		StartCoroutine(combineMeshesCR());
	}
		
	//- Run----------------------------------------------------------
	void Start()
	{
		// init records line lengths before findLongestString pads them, so _multiLine holds the
		// unpadded lengths.
		init();
		if(!removeOldString){
			findLongestString();
			_mergeMeshes = false;
		}
		_combinedFrags = new GameObject();
		_combinedFrags.AddComponent<MeshFilter>();
		_combinedFrags.AddComponent<MeshRenderer>();
		int _sLength = uString[0].Length;
		// Caps the name's excerpt at 15 characters; without the clamp, Substring would throw on a
		// shorter string.
		if(_sLength > 15)
			_sLength = 15;
		_combinedFrags.name = "Text Generator ["+uString[0].Substring(0, _sLength)+"... ]";
		
		if(_letterSpawner == null){
			_letterSpawner = gameObject;
		}
			
		DestroyAll();
		if(_particleSystem != null)
		{
			GameObject _psys = Instantiate(_particleSystem.gameObject, gameObject.transform.position , _particleSystem.transform.rotation) as GameObject;
			_particles = _psys.GetComponent<ParticleSystem>();
			
		}
		
		// Keeps both delays above zero before they are used for scheduling.
		if(newCharDelay <=0){
			newCharDelay = 0.0001f;
		}
		if(nextStringDelay <=0){
			nextStringDelay = 0.0001f;
		}

		if(runOnAwake)
		{
			// stringUpdate then runs every newCharDelay seconds and places one character per call.
			InvokeRepeating("stringUpdate", startDelay, newCharDelay);
		}else
		{
			if(_particles != null)
				enablePS(false);
		}
		
	}
	// Initialize values.
	public void init(){
		_allLineCounter = 0;
		uLenght = 0;
		uStringCounter = 0;
		lineCounter = 0;
		letterCounter = 0;
		_activeChar = null;
		_multiLine = new float[256];
		calcLines();
	}
	
	
	// Search for longest string (when Line-break is present) and fill up with space " ".
	public void findLongestString(){
		// Pads each line of a multi-line string with trailing spaces up to the longest line length
		// seen. For example, if it is the first multi-line string, "AB|CDEF" becomes "AB  |CDEF".
		// Single-line strings are left untouched.
		int _tempInt = 0;
		for(int sLenght=0; sLenght <uString.Length; sLenght++){
			string[] _split = uString[sLenght].Split(_lineBreakChar[0]);
			if(_split.Length > 1)
			{
				//Find Longest String
				for(int i=0; i <_split.Length; i++){
					if(_split[i].Length > _tempInt){
						_tempInt = _split[i].Length;
					}
				}
				// Fill with trailing " "
				for(int i=0; i <_split.Length; i++){
					while(_split[i].Length < _tempInt){
						_split[i] = _split[i]+" ";
					}
				}
				uString[sLenght] = string.Join(_lineBreakChar,_split);
			}
		}
	}

	
	// Calculate Line offset
	public void calcLines(){
		// Appends one entry per line of each string; for example, {"AB|CDE", "F"} gives 2, 3, 1.
		int _eCounter=0;
		for(int sLenght=0; sLenght <uString.Length; sLenght++){
			string[] _split = uString[sLenght].Split(_lineBreakChar[0]);
			for(int i=0; i <_split.Length; i++){
				_multiLine[_eCounter] = _split[i].Length;
				_eCounter++;
			}
			
		}
	}
	
	// Destroy all existing chars.
	public void DestroyAll()
	{
		// Destroy is deferred to the end of the frame, so iterating children while destroying them
		// works, and childCount stays unchanged until then.
		foreach(Transform b in transform)
			Object.Destroy(b.gameObject);
	}
	
	private void DestroyAllImmediate()
	{
		// DestroyImmediate removes the child right away, so index 0 always holds the next
		// remaining child.
		while(transform.childCount > 0)
		    Object.DestroyImmediate(transform.GetChild(0).gameObject);
	}
	
	private void DeactivateAll()
	{
		foreach(Transform b in transform){
			b.gameObject.SetActive(false);
			b.GetComponent<MeshFilter>().mesh = null;
		}
		// Stops every pending Invoke on this component, including the repeating stringUpdate.
		CancelInvoke();
	}
	
	
	
	
	/*
	- StringUpdate ( First part ) ------------------------------
	------------------------------------------------------------
	*/
	public void stringUpdate ()
	{
		// First branch: place the next character while the current string has characters left and
		// the object is active in the hierarchy.
		if(uLenght < uString[uStringCounter].Length && gameObject.activeInHierarchy){ 
			
			letterCounter++;
			string _u = string.Empty + uString[uStringCounter][uLenght];
			
			
			Transform _char;
			// Reuses the child already at this index from an earlier string, or else clones the
			// style prefab.
			if(transform.childCount > uLenght){
				_char = transform.GetChild(uLenght);
			}else{
				_char = Instantiate(fontStyle.transform) as Transform;
				
				if(fontMaterial){
				_char.renderer.sharedMaterial = fontMaterial;
				}
				_char.rotation = transform.rotation;
				// Assigning parent keeps the world scale, so multiplying by this object's scale
				// first leaves the clone's local scale equal to the prefab's.
				_char.localScale = new Vector3(_char.localScale.x * transform.localScale.x, _char.localScale.y * transform.localScale.y, _char.localScale.z * transform.localScale.z);
				_char.parent = transform;
			}

			float _tempPos = 0;
			changeChar(_char, _u);
			
			float _mLCounter = _multiLine[_allLineCounter];
			if(!_centerAlign){
				
				// Preview uses fixed spacing of three charDistance per letter: letter 1 sits at 0
				// and letter 2 at 3×charDistance.
				if(_preview)
					_tempPos = (letterCounter * charDistance * 3) - (charDistance * 3);
				else if(_char.GetComponent<MeshFilter>() != null){
					// Otherwise spacing follows the meshes. A line's first letter sits at 0, and
					// each later one at the previous X plus charDistance plus both half-widths.
					// For example, a previous letter at 0 with extent 0.2, a current extent of
					// 0.15 and charDistance 0.3 give 0.65. A missing mesh counts as zero width.
					if(_activeChar == null)
					_tempPos = 0;
					else
					_tempPos = _previousPosX + charDistance + (_activeChar.GetComponent<MeshFilter>().sharedMesh?.bounds.extents.x ?? 0) + (_char.GetComponent<MeshFilter>().sharedMesh?.bounds.extents.x ?? 0);
				}
				_previousPosX = _tempPos;
				
			// Positions are negated, so text runs along negative local X and each line steps down
			// by lineDistance. With _alignTime set, the letter starts at the spawner and iTween
			// glides it to the target in local space.
			if(_alignTime > 0 && !_preview){
				_char.position = _letterSpawner.gameObject.transform.position;
				Hashtable hash = iTween.Hash("x", -_tempPos , "y", lineDistance*-lineCounter, "z", 0, "time", _alignTime,"islocal", true);
				iTween.MoveTo(_char.gameObject, hash);
			}else{
				_char.localPosition = new Vector3(-_tempPos,lineDistance*-lineCounter, 0);
			}
			}else{
				// Centring shifts the fixed-spacing row by half its width taken from _multiLine.
				// For example, a 5-character line with charDistance 0.3 gives an offset of 1.8, so
				// its letters run from +1.8 to -1.8.
				_tempPos = (letterCounter*charDistance*3) - (charDistance*3);
				float _tempOffsetter = ((_mLCounter-1)*charDistance*0.5f)*3;
				if(_alignTime > 0 && !_preview){
					_char.position = _letterSpawner.gameObject.transform.position;
					Hashtable hash = iTween.Hash("x", -_tempPos+_tempOffsetter , "y", lineDistance*-lineCounter, "z", 0, "time", _alignTime,"islocal", true);
					iTween.MoveTo(_char.gameObject, hash);
				}else{
					_char.localPosition = new Vector3(-_tempPos+_tempOffsetter,lineDistance*-lineCounter, 0);
				}
			}
			
			// Update moves the particle system to this character.
			_activeChar = _char;
			
			// The break character itself is still placed; after it, the next line starts at letter
			// 1 and uses the next _multiLine entry.
			if(_u == _lineBreakChar){
				lineCounter++;
				_allLineCounter++;
				letterCounter=0;
				_activeChar = null;
			}
			uLenght++;
			// Remove Old String
		}else if(transform.childCount > uLenght && !removeOldString){
			
			// Second branch: extra children left from a longer earlier string are destroyed one
			// per call. uLenght is not advanced, because the deferred Destroy removes the child at
			// the end of the frame and the next extra child then takes this index.
			Object.Destroy(transform.GetChild(uLenght).gameObject);
			CancelInvoke();
			// Reschedules itself after removeCharDelay instead of newCharDelay.
			InvokeRepeating("stringUpdate", removeCharDelay, 0);
			if(_centerAlign)
				_updateAlign = true;
			if(_particles != null && !_keepParticles){
				enablePS(false);
			}
			// Finish String
		}else{
			
			// Third branch: the string is finished, or the object is inactive, so the per-string
			// counters are reset before the next string is scheduled.
			uLenght = 0;
			lineCounter=0;
			letterCounter=0;
			_activeChar = null;
			if(_particles != null && !_keepParticles){
				enablePS(false);
			}
			if(uString.Length > uStringCounter+1){
				if(_mergeMeshes){
					combineMeshes();
				}
				uStringCounter++;
				// A string's last line has no break character, so this steps _allLineCounter onto
				// the first line of the next string.
				_allLineCounter++;
				changeString((nextStringDelay+_alignTime));
			}else{
				
				uStringCounter = 0;
				_allLineCounter = 0;
				// A negative loopDelay stops after the last string instead of looping.
				if(loopDelay >= 0){
					changeString((nextStringDelay+loopDelay+_alignTime));
				}
				if(_mergeMeshes){
					combineMeshes();
				}
				
			}
			// Stops the repeating stringUpdate; changeStringCR restarts it after its delay, since
			// CancelInvoke does not affect coroutines.
			CancelInvoke();
		}
		
	}

	/*
	- UpdateString ----------------------------------
	------------------------------------------------
	*/
	public void updateString(float __delay){
		// Unlike the ChangeText path, this resets the layout counters and cancels a pending merge
		// before scheduling; with removeOldString, the old letters are hidden at once.
		calcLines();
		gameObject.SetActive(true);
		if(removeOldString){
			DeactivateAll();
		}else{
			CancelInvoke();	
		}
		letterCounter=0;
		_activeChar = null;
		lineCounter=0;
		uLenght = 0;
		_dueCombine=false;
		// StartCoroutine cannot run on an inactive object, so nothing is scheduled while a parent
		// is inactive.
		if(gameObject.activeInHierarchy){
			changeString(__delay);
		}
	}

	/*
	- ChangeString ( After Delay )
	------------------------------------------------
	------------------------------------------------
	*/
	
	public void changeString( float delay ) {		
			StartCoroutine(changeStringCR(delay));
	}
	
	private IEnumerator changeStringCR( float theDelay ){
		// A negative delay skips the wait, and the text is built synchronously below.
		if(theDelay >= 0){
			yield return new WaitForSeconds(theDelay);
		}
		if(removeOldString){
			DeactivateAll();
		}
		_dueCombine = false;

		InvokeRepeating("stringUpdate", newCharDelay, newCharDelay);
		// Calls stringUpdate once per character of the first string, plus the surplus of existing
		// children beyond that length minus one, so leftover children reach the removal or finish
		// branch. For example, a 5-character string with 8 children gives 7 calls.
		if(theDelay < 0){
			uLenght = 0;
			letterCounter = 0;
			_activeChar = null;
			int _diffLength = ((transform.childCount)-(uString[0].Length)-1);
			if(_diffLength<0)
				_diffLength=0;
			int _tempUlength = uString[0].Length+_diffLength;
			for(int i=0; i< _tempUlength; i++){
				stringUpdate();
			}
		}
		
		
	}
	
	/*
	- ChangeChar (Set the correct mesh for the new char) 
	------------------------------------------------
	------------------------------------------------
	*/
	public void changeChar(Transform o, string _u) {
		
		// Hides the merged mesh while the individual letters are shown again.
		if(!_preview){
			_combinedFrags.SetActive(false);
		}
		
		// Glyphs are looked up as children of fontModel named uChar_ plus the character.
		// Punctuation falls back to Special_N names, and anything else falls back to uChar_ alone.
		Transform fontModelChild = fontModel.transform.FindChild("uChar_"+_u);
		
		
		if(fontModelChild==null){
			if( _u =="!"){
				_u = "Special_1";
			}else if( _u =="\""){
				_u = "Special_2";
			}else if( _u =="#"){
				_u = "Special_3";
			}else if( _u =="¤"){
				_u = "Special_4";
			}else if( _u =="%"){
				_u = "Special_5";
			}else if( _u =="&"){
				_u = "Special_6";
			}else if( _u =="/"){
				_u = "Special_7";
			}else if( _u =="("){
				_u = "Special_8";
			}else if( _u ==")"){
				_u = "Special_9";
			}else if( _u =="="){
				_u = "Special_10";
			}else if( _u =="?"){
				_u = "Special_11";
			}else if( _u =="^"){
				_u = "Special_12";
			}else if( _u =="*"){
				_u = "Special_13";
			}else if( _u =="-"){
				_u = "Special_14";
			}else if( _u =="_"){
				_u = "Special_15";
			}else if( _u =="@"){
				_u = "Special_16";
			}else if( _u =="$"){
				_u = "Special_17";
			}else if( _u =="{"){
				_u = "Special_18";
			}else if( _u =="["){
				_u = "Special_19";
			}else if( _u =="]"){
				_u = "Special_20";
			}else if( _u =="}"){
				_u = "Special_21";
			}else if( _u =="+"){
				_u = "Special_22";
			}else if( _u =="\\"){
				_u = "Special_23";
			}else if( _u ==","){
				_u = "Special_24";
			}else if( _u =="."){
				_u = "Special_25";
			}else if( _u ==":"){
				_u = "Special_26";
			}else if( _u =="<"){
				_u = "Special_27";
			}else if( _u ==">"){
				_u = "Special_28";
			}else if( _u ==";"){
				_u = "Special_29";
			}else if( _u =="'"){
				_u = "Special_30";
			}else{
				_u = string.Empty;
			}
			fontModelChild = fontModel.transform.FindChild("uChar_"+_u);
		}
		
		
		if(fontModelChild!=null){
			// Update mesh
			o.transform.localRotation = Quaternion.identity;
			// A reused letter may have been moved by physics, so its motion is stopped.
			if(o.rigidbody!=null){
				o.rigidbody.velocity = Vector3.zero;
				o.rigidbody.angularVelocity = Vector3.zero;
			}
			// Update particles
			if(_particles != null){
				enablePS(true);
			}
			
			TextGeneratorAnimations textgenAnimations = o.GetComponent<TextGeneratorAnimations>();
			// Update character
			Mesh charMesh = fontModelChild.GetComponent<MeshFilter>().sharedMesh;
			// A letter is re-animated when its mesh changes; when the mesh is unchanged, it is
			// re-animated only if _animateMatching is set.
			if(o.transform.GetComponent<MeshFilter>().sharedMesh != charMesh){
				o.transform.GetComponent<MeshFilter>().sharedMesh = charMesh;
				o.gameObject.SetActive(true);
				if(textgenAnimations!=null && !_preview){
					textgenAnimations.executeAnimation();
				}
			}else{
				if(textgenAnimations!=null && !_preview && _animateMatching){
					textgenAnimations.executeAnimation();
				}
			}
			
		}else{
			// With no glyph, such as for a space, the letter is hidden and the cursor advances by
			// 2×charDistance + 0.1 (0.7 for charDistance 0.3). stringUpdate calls this before
			// computing the position, so the gap falls at this character.
			o.gameObject.SetActive(false);
			// Update Mesh
			o.transform.GetComponent<MeshFilter>().mesh = null;
			// Update particles
			if(_particles != null && !_keepParticles){
				enablePS(false);
			}
			_previousPosX = _previousPosX + (charDistance * 2) + 0.1f;
		}
	}
	
	
	/*
	- Update ---------------------------
	------------------------------------
	*/
	void Update()
	{
		if((_particles != null) && (_activeChar != null)){
				// Keeps the particles at the most recently placed character.
				_particles.transform.position = _activeChar.position;	
			}
	}
	
	private void enablePS(bool __enable){
		
			// Callers check _particles for null before calling this.
			_particles.enableEmission = __enable;
			
	}
	
	/**** Edit through JScript ****/
	public void ChangeText(string text, int index = 0, float delay = 0.0f){
		// Only replaces the text and schedules a change; unlike UpdateText, it resets no counters
		// and no pending invokes. index must be within uString.
		uString[index] = text;
		changeString(delay);
	}
	
	public void UpdateText(string text, int index = 0, float delay = 0.0f){
		uString[index] = text;
		updateString(delay);
	}
}
