/*
 * Tweens one value on a renderer's materials with DOTween: a color, a float, or a texture swap
 * chosen by valueType. Awake takes the renderer's instanced materials and seeds the start value
 * from its shared material. CreateTween, run from Start unless already called, then builds a
 * tweener that animates only the valueColor or valueFloat field. Its start, update and complete
 * callbacks copy that field onto the materials selected by materialIndex before raising the
 * inherited onStart, onUpdate and onComplete events. Playback methods act through DOTween on
 * tweens targeting this GameObject, and the play-next methods walk DOTweenAnimation components
 * using the shared _playCount cursor.
 */
using System;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.Events;
#pragma warning disable 1591
namespace DG.Tweening
{
    public class DOTweenAnimationMaterial : ABSAnimationComponent
    {
	    /// <summary>
	    /// The two texture kinds tween valueFloat from 0 to 1 and swap textures only at those two
	    /// ends.
	    /// </summary>
	    public enum ValueType
	    {
		    MaterialColor,
		    MaterialTexture,
		    ShaderColor,
		    ShaderFloat,
		    ShaderTexture,
	    }
        public float delay = 0f;
        public float duration = 1;
        public Ease easeType = Ease.OutQuad;
        /// <summary>
        /// Used only when easeType is Ease.INTERNAL_Custom; the default curve runs linearly from 0
        /// to 1.
        /// </summary>
        public AnimationCurve easeCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        /// <summary>
        /// Applied as the tween id only when non-empty, which is what lets the ById methods find
        /// this tween.
        /// </summary>
        public string id = "";
        /// <summary>
        /// CreateTween sets this to false before building the tween, so an inspector value here
        /// does not reach the tween.
        /// </summary>
        public bool isRelative = false;
        public bool isFrom = false;
        public bool autoKill = true;
        public bool autoPlay = true;

        /// <summary>
        /// Zero means every material on the renderer; a value n means the material at index n-1, so
        /// 2 picks the second material.
        /// </summary>
        public int materialIndex;
        public ValueType valueType;

        /// <summary>
        /// Property name used by the Shader kinds; the Material kinds use the material's main color
        /// or main texture instead.
        /// </summary>
        public string shaderFieldName;


        //color
        public Color valueColor = Color.white, endValueColor = new Color(1, 1, 1, 1);

        //float
        public float valueFloat, endValueFloat = 1;

        //texture
        public Texture valueTexture;
        /// <summary>
        /// Assigned when valueFloat is exactly 1, while valueTexture is assigned when it is exactly
        /// 0.
        /// </summary>
        public Texture endValueTexture;

        /// <summary>
        /// Wired to the OnMaterial handlers in Awake; the tween callbacks invoke these so the
        /// material is written before any inherited event fires.
        /// </summary>
        private UnityEvent onMaterialUpdate = new UnityEvent();
        private UnityEvent onMaterialStart = new UnityEvent();
        private UnityEvent onMaterialComplete = new UnityEvent();

        #region Private methods

        void OnValidate()
        {
        }

        /// <summary>
        /// Instanced copies from Renderer.materials that this component writes to and destroys in
        /// OnDestroy; the shared materials are only read.
        /// </summary>
        private Material[] materials;

        void Awake()
        {
            // Requires a Renderer on the same GameObject, and materials must be filled here before
            // any tween callback reaches UpdateCurrentValue.
            var meshRenderer = this.GetComponent<Renderer>();
            materials = meshRenderer.materials;
            // Replaces the inspector start value with what the material currently holds, so the
            // tween runs from the material's present look toward the end value.
            this.UpdateOriginValue();
            this.onMaterialUpdate.AddListener(this.OnMaterialUpdate);
            this.onMaterialStart.AddListener(this.OnMaterialStart);
            this.onMaterialComplete.AddListener(this.OnMaterialComplete);
        }

        /// <summary>
        /// Lets Start skip building a second tween when CreateTween was already called.
        /// </summary>
        private bool _tweenCreated;

        void Start()
        {
            if (_tweenCreated)
                return;
            CreateTween();
        }

        void OnDestroy()
        {
            if (tween != null && tween.IsActive())
            {
                // Kill(false) stops without jumping to the end, so no complete callback writes to
                // materials that are about to be destroyed.
                tween.Kill(false);
            }
            tween = null;
            if (materials != null)
            {
                // The instanced copies are not freed along with this component, so each one is
                // destroyed here.
                foreach (var material in materials)
                {
                    if (material != null)
                        Destroy(material);
                }
                materials = null;
            }
        }

        /// <summary>
        /// Each of the three handlers first writes the tweened value to the materials, then raises
        /// the matching inherited event if CreateTween left it set.
        /// </summary>
        private void  OnMaterialStart()
        {
            this.UpdateCurrentValue();
            if (onStart != null)
            {
                onStart.Invoke();
            }
        }

        private void  OnMaterialComplete()
        {
            this.UpdateCurrentValue();
            if (onComplete != null)
            {
                onComplete.Invoke();
            }
        }

        private void  OnMaterialUpdate()
        {
            this.UpdateCurrentValue();
            if (onUpdate != null)
            {
                onUpdate.Invoke();
            }
        }


        #endregion

        #region Public Methods

        public void  CreateTween()
        {
            // Marked before the build, so even a null tweener keeps Start from trying again.
            this._tweenCreated = true;
            this.isRelative = false;
            this.tween = this.CreateTweener();
            // A null tweener leaves the component with no tween and skips every option below.
            if (this.tween == null)
            {
                return;
            }

            // With isFrom the tween jumps to endValueColor or endValueFloat and runs back to the
            // value read in Awake.
            if (this.isFrom)
                (this.tween as Tweener).From(this.isRelative);
            else
                this.tween.SetRelative(this.isRelative);
            // Targeting the GameObject lets the DO playback methods address this tween; OnKill
            // clears the field so a killed tween is not reused.
            this.tween.SetDelay(this.delay).SetTarget(this.gameObject).SetLoops(1).SetAutoKill(this.autoKill).OnKill(() => this.tween = null);
            if (this.easeType == Ease.INTERNAL_Custom)
            {
                this.tween.SetEase(this.easeCurve);
            }
            else
            {
                this.tween.SetEase(this.easeType);
            }
            if (string.IsNullOrEmpty(this.id) == false)
            {
                this.tween.SetId(this.id);
            }
            // SetUpdate(false) keeps the tween on scaled time, so it slows or stops with
            // Time.timeScale.
            this.tween.SetUpdate(false);
            // Start, update and complete are hooked to the internal events even when the matching
            // public event is disabled, because the material must still follow the value; a
            // disabled public event is only nulled so the handler skips it.
            this.tween.OnStart(new TweenCallback(this.onMaterialStart.Invoke));
            if (this.hasOnStart)
            {
            }
            else
            {
                this.onStart = null;
            }
            // Play and step-complete carry no material work, so they are hooked only when enabled
            // and non-null.
            if (this.hasOnPlay)
            {
                if (this.onPlay != null)
                {
                    this.tween.OnPlay(new TweenCallback(this.onPlay.Invoke));
                }
            }
            else
            {
                this.onPlay = null;
            }

            this.tween.OnUpdate(new TweenCallback(this.onMaterialUpdate.Invoke));
            if (this.hasOnUpdate)
            {
            }
            else
            {
                this.onUpdate = null;
            }
            if (this.hasOnStepComplete)
            {
                if (this.onStepComplete != null)
                {
                    this.tween.OnStepComplete(new TweenCallback(this.onStepComplete.Invoke));
                }
            }
            else
            {
                this.onStepComplete = null;
            }

            this.tween.OnComplete(new TweenCallback(this.onMaterialComplete.Invoke));
            if (this.hasOnComplete)
            {
            }
            else
            {
                this.onComplete = null;
            }
            // With autoPlay off the tween is created paused and waits for DOPlay or another
            // playback call.
            if (this.autoPlay)
            {
				this.tween.Play();
			}
			else
            {
                this.tween.Pause();
            }
            // Raised last, once every option and callback is in place.
            if (onTweenCreated != null)
            {
                onTweenCreated.Invoke();
            }
        }

        #endregion

		#region from IDOTweenInit

		public override void DOPlay()
		{
			DOTween.Play( this.gameObject );
		}

		public override void DOPlayBackwards()
		{
			DOTween.PlayBackwards(this.gameObject);
		}

		public override void DOPlayForward()
		{
			DOTween.PlayForward(this.gameObject);
		}

		public override void DOPause()
		{
			DOTween.Pause(this.gameObject);
		}

		public override void DOTogglePause()
		{
			DOTween.TogglePause(this.gameObject);
		}

		public override void DORewind()
		{
			// Resetting the cursor makes the next DOPlayNext start again from the first
			// DOTweenAnimation component.
			this._playCount = -1;
			// Only DOTweenAnimation components are searched; their tweens are rewound last to
			// first, including delays, skipping any not built or not initialized.
			var anims = this.gameObject.GetComponents<DOTweenAnimation>();

			for ( int i = anims.Length - 1; i > -1; --i )
			{
				var t = anims[i].tween;
				if ( t != null && t.IsInitialized() )
				{
					anims[i].tween.Rewind(includeDelay: true);
				}
			}
		}

		public override void DORestart( bool fromHere = false )
		{
			this._playCount = -1;
			if ( this.tween == null )
			{
				// With no tween built this only logs, and only when the debugger's log priority is
				// above 1.
				if ( Debugger.logPriority > 1 )
				{
					Debugger.LogNullTween(this.tween);
				}
				return;
			}

			// Restarts every tween targeting this GameObject, delay included, not only this
			// component's own.
			DOTween.Restart( this.gameObject, includeDelay: true );
		}

		public override void DOComplete()
		{
			DOTween.Complete( this.gameObject );
		}

		public override void DOKill()
		{
			// Kills every tween targeting this GameObject, then clears the field here as well.
			DOTween.Kill( this.gameObject );
			this.tween = null;
		}

		#endregion


        #region Public Methods

        /// <summary>
        /// ById methods act only on tweens targeting this GameObject with that id; the AllById
        /// methods act on every DOTween tween carrying that id.
        /// </summary>
        public void DOPlayById(string id)
        {
            DOTween.Play(this.gameObject, id);
        }

        public void DOPlayAllById(string id)
        {
            DOTween.Play(id);
        }

        public void DOPlayBackwardsById(string id)
        {
            DOTween.PlayBackwards(this.gameObject, id);
        }

        public void DOPlayBackwardsAllById(string id)
        {
            DOTween.PlayBackwards(id);
        }

        public void DOPlayForwardById(string id)
        {
            DOTween.PlayForward(this.gameObject, id);
        }

        public void DOPlayForwardAllById(string id)
        {
            DOTween.PlayForward(id);
        }

        /// <summary>
        /// Plays the first DOTweenAnimation after the cursor whose tween exists and is neither
        /// playing nor complete. Example: with three components and _playCount at -1, if the first
        /// is complete, one call plays the second and leaves the cursor at 1; the next call checks
        /// only the third. Once the cursor reaches the last index, calls do nothing until a rewind
        /// or restart resets it to -1.
        /// </summary>
        public void DOPlayNext()
        {
            var anims = this.GetComponents<DOTweenAnimation>();
            while (this._playCount < anims.Length - 1)
            {
                _playCount++;
                DOTweenAnimation a = anims[_playCount];
                if (a != null && a.tween != null && !a.tween.IsPlaying()
                    && !a.tween.IsComplete())
                {
                    a.tween.Play();
                    break;
                }
            }
        }

        public void DORewindAndPlayNext()
        {
            this._playCount = -1;
            // Rewinds all tweens on this GameObject, delays included, before playing the first
            // eligible component.
            DOTween.Rewind(this.gameObject, includeDelay: true);
            this.DOPlayNext();
        }

        public void DORestartById(string id)
        {
            this._playCount = -1;
            DOTween.Restart(this.gameObject, id, true);
        }

        public void DORestartAllById(string id)
        {
            this._playCount = -1;
            DOTween.Restart(id, includeDelay: true);
        }

        #endregion
        /// <summary>
        /// Index of the last component DOPlayNext reached; -1 means none yet.
        /// </summary>
        private int _playCount = -1;

        /// <summary>
        /// Checks the shared materials rather than the instanced copies; an index past the end
        /// checks the first shared material instead.
        /// </summary>
        public bool IsShaderPropertyNameValid()
        {
            var fieldName = this.shaderFieldName;
            var meshRenderer = this.GetComponent<Renderer>();
            bool ret;
            if (this.materialIndex == 0)
            {
                ret = meshRenderer.sharedMaterial.HasProperty(fieldName);
            }
            else
            {
                var index = this.materialIndex - 1;
                if (index < meshRenderer.sharedMaterials.Length)
                {
                    ret = meshRenderer.sharedMaterials[index].HasProperty(fieldName);
                }
                else
                {
                    ret = meshRenderer.sharedMaterial.HasProperty(fieldName);
                }
            }
            return ret;
        }

        /// <summary>
        /// A materialIndex of 0 or one past the end reads the first shared material, so with
        /// several materials only that one supplies the start value.
        /// </summary>
        public void UpdateOriginValue()
        {
            var meshRenderer = this.GetComponent<Renderer>();
            if (this.materialIndex == 0)
            {
                this.UpdateOriginValue(meshRenderer.sharedMaterial);
            }
            else
            {
                var index = this.materialIndex - 1;
                if (index < meshRenderer.sharedMaterials.Length)
                {
                    this.UpdateOriginValue(meshRenderer.sharedMaterials[index]);
                }
                else
                {
                    this.UpdateOriginValue(meshRenderer.sharedMaterial);
                }
            }
        }

        private void UpdateOriginValue(Material material)
        {
            // Texture kinds store the start texture and reset the float to run from 0 to 1,
            // replacing any endValueFloat set in the inspector.
            switch (this.valueType)
            {
                case ValueType.MaterialColor:
                    this.valueColor = material.color;
                    break;
                case ValueType.ShaderColor:
                    this.valueColor = material.GetColor(this.shaderFieldName);
                    break;
                case ValueType.ShaderFloat:
                    this.valueFloat = material.GetFloat(this.shaderFieldName);
                    break;
                case ValueType.MaterialTexture:
                    this.valueTexture = material.mainTexture;
                    this.valueFloat = 0;
                    this.endValueFloat = 1;
                    break;
                case ValueType.ShaderTexture:
                    this.valueTexture = material.GetTexture(this.shaderFieldName);
                    this.valueFloat = 0;
                    this.endValueFloat = 1;
                    break;
            }
        }

        /// <summary>
        /// Index 0 or an index past the end writes to every instanced material; otherwise only
        /// material n-1 is written.
        /// </summary>
        private void UpdateCurrentValue()
        {
            if (this.materialIndex == 0)
            {
                foreach (var material in this.materials)
                {
                    SetCurrentValue(material);
                }
            }
            else
            {
                var index = this.materialIndex - 1;
                if (index < this.materials.Length)
                {
                    var sharedMaterials = materials[index];
                    SetCurrentValue(sharedMaterials);
                }
                else
                {
                    foreach (Material material in this.materials)
                    {
                        SetCurrentValue(material);
                    }
                }
            }
        }
        private void SetCurrentValue(Material material)
        {
            switch (this.valueType)
            {
                case ValueType.MaterialColor:
                    material.color = this.valueColor;
                    break;
                case ValueType.ShaderColor:
                    material.SetColor(this.shaderFieldName, this.valueColor);
                    break;
                case ValueType.ShaderFloat:
                    material.SetFloat(this.shaderFieldName, this.valueFloat);
                    break;
                case ValueType.MaterialTexture:
                    // The exact comparisons mean the texture changes only at the tween's ends, at
                    // 0 and at 1; updates in between leave it unchanged.
                    if (valueFloat == 0)
                    {
                        material.mainTexture = this.valueTexture;
                    }
                    else if (valueFloat == 1)
                    {
                        material.mainTexture = this.endValueTexture;
                    }
                    break;
                case ValueType.ShaderTexture:
                    if (valueFloat == 0)
                    {
                        material.SetTexture( this.shaderFieldName, this.valueTexture);
                    }
                    else if (valueFloat == 1)
                    {
                        material.SetTexture( this.shaderFieldName, this.endValueTexture);
                    }
                    break;
            }
        }

        /// <summary>
        /// The tweener drives only this component's fields over duration seconds: color kinds move
        /// valueColor to endValueColor, the float and texture kinds move valueFloat to
        /// endValueFloat.
        /// </summary>
        private Tweener CreateTweener()
        {
            Tweener ret = null;
            switch (this.valueType)
            {
                case ValueType.MaterialColor:
                case ValueType.ShaderColor:
                    ret = DOTween.To(() => { return valueColor; }, x => valueColor = x, endValueColor, duration);
                    break;
                case ValueType.ShaderFloat:
                    ret = DOTween.To(() => { return valueFloat; }, x => valueFloat = x, endValueFloat, duration);
                    break;
                case ValueType.MaterialTexture:
                case ValueType.ShaderTexture:
                    ret = DOTween.To(() => { return valueFloat; }, x => valueFloat = x, endValueFloat, duration);
                    break;
            }
            return ret;
        }
	}
}
