/*
 * Wraps the Animator on this object: it fires battle animation triggers and passes animation
 * events (attack fire, die finish, idle enter) on to listeners added through the Set...Listener
 * methods. Attack fire goes through the replay manager. In Record mode each fire is logged against
 * the current battle frame with this character's uid. In None mode, or with no manager, it fires
 * directly. In Playback mode the animation event is ignored and Update fires it from recorded
 * frames. SetCharUid must therefore be called before any recording or playback can match this
 * character.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

using BRIVETO;
using BRIVETO.Sound;

using Google.Protobuf;

public class CharAnim : MonoBehaviour
{
    public class OnAttack_Fire : UnityEvent
    { }

    public class OnDie_Finish : UnityEvent 
    { }

    public class OnIdle_Enter : UnityEvent
    { }

    Animator _animator;
    ReplayManager _replayManager;
    Battle _battle;
    /// <summary>
    /// Matches replay records to this character; it stays 0 until SetCharUid is called.
    /// </summary>
    int _charUid;

    [SerializeField]
    AudioAsset _runAudio;
    
    OnAttack_Fire _onAttackFire = new OnAttack_Fire();
    OnDie_Finish _onDieFinish = new OnDie_Finish();
    OnIdle_Enter _onIdleEnter = new OnIdle_Enter();

    public AnimatorFX[] _moveFx;

    void Awake()
    {
        _animator = GetComponent<Animator>();

        // The idle state's behaviour calls OnIdleAnimEnter on each entry, which relays to
        // _onIdleEnter.
        IdleSMB smb = _animator.GetBehaviour<IdleSMB>();
        if (smb != null)
        {
            smb.AddListener(OnIdleAnimEnter);
        }
    }

    #region init
    void Start()
    {
        _battle = Battle.Instance;
        _replayManager = ReplayManager.Instance;

        if (Configs.USE_RANDOM_VAR) // anim random cho đỡ giống
        {
            float val = UnityEngine.Random.Range(0.1f, 0.7f);
            AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
            AnimatorStateInfo nextStateInfo = _animator.GetNextAnimatorStateInfo(0);

            // Uses the current state if it has a clip length, otherwise the state being
            // transitioned into; for example, val 0.4 restarts that clip 40% of the way in.
            if(stateInfo.length > 0)
            {
                _animator.Play(stateInfo.shortNameHash, 0, val);
            }
            else if(nextStateInfo.length > 0)
            {
                _animator.Play(nextStateInfo.shortNameHash, 0, val);
            }
        }
    }
    #endregion

    #region update
    void Update()
    {
        if (_replayManager != null && _replayManager.ReplayMode == ReplayMode.Playback)
        {
            // Looks up attack-fire records for the current battle frame and this _charUid. The
            // record is removed before invoking, so it fires once even if Update runs again within
            // the same battle frame.
            List<IMessage> cFrames = _replayManager.Get_FrameRecords(_battle.BattleFrame, PB.RType.CharAnimAttackFire);
            var record = ReplayUtils.Get_CharAnimAttackFire(_charUid, cFrames);
            if (record != null)
            {
                _replayManager.Remove_FrameRecord(_battle.BattleFrame, record);
                _onAttackFire.Invoke();
            }
        }
    }
    #endregion

    public void SetAnimIdleEnterListener(UnityAction listener)
    {
        _onIdleEnter.AddListener(listener);
    }

    public void SetAttackFireListener(UnityAction listener)
    {
        _onAttackFire.AddListener(listener);
    }

    public void SetDieFinishListener(UnityAction listener)
    {
        _onDieFinish.AddListener(listener);
    }

    public void SetCharUid(int charUid)
    {
        _charUid = charUid;
    }

    /// <summary>
    /// Clears triggers that were set but not consumed, so a stale one cannot fire after the next
    /// animation starts; IdDie and IdCheer are not cleared here.
    /// </summary>
    public void ResetAllTrigger()
    {
        _animator.ResetTrigger(AnimTriggers.IdIdle);
        _animator.ResetTrigger(AnimTriggers.IdRun);
        _animator.ResetTrigger(AnimTriggers.IdAttack1);
        _animator.ResetTrigger(AnimTriggers.IdAttack2);
        _animator.ResetTrigger(AnimTriggers.IdAttack3);
    }

    /// <summary>
    /// The Shield float is 1 while intact and 0 when broken.
    /// </summary>
    public void SetBroken(bool isBroken)
    { 
        if(isBroken)
        {
            _animator.SetFloat(AnimTriggers.Shield, 0);
        }
        else
        {
            _animator.SetFloat(AnimTriggers.Shield, 1);  
        }
    }

    public void SetTransform(bool isTransform)
    {
        if (isTransform)
        {
            _animator.SetFloat(AnimTriggers.BlendTransform, 1);
        }
        else
        {
            _animator.SetFloat(AnimTriggers.BlendTransform, 0);
        }
    }

    public void SetSpeed(float speed)
    {
        _animator.speed = speed;
    }

    public void PlayAnimIdle()
    {
        _animator.SetTrigger(AnimTriggers.IdIdle);
    }

    public void PlayAnimRun()
    {
        // Resetting first keeps a leftover attack trigger from pulling the character out of Run.
        ResetAllTrigger();
        _animator.SetTrigger(AnimTriggers.IdRun);
    }


    public void PlayAnimDie()
    {
        _animator.SetTrigger(AnimTriggers.IdDie);
    }

    public void PlayAnimCheer()
    {
        float blend = UnityEngine.Random.Range(0.0f, 1f);
        _animator.SetFloat(AnimTriggers.IdBlendCheer, blend);
        _animator.SetTrigger(AnimTriggers.IdCheer);

        // OddAnim waits 0.1s so the cheer transition has begun, then jumps to a random point
        // between 10% and 70% of the clip.
        StartCoroutine(OddAnim());
    }

    IEnumerator OddAnim()
    {
        yield return new WaitForSeconds(0.1f);

        float val = UnityEngine.Random.Range(0.1f, 0.7f);
        AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
        AnimatorStateInfo nextStateInfo = _animator.GetNextAnimatorStateInfo(0);

        if (stateInfo.length > 0)
        {
            _animator.Play(stateInfo.shortNameHash, 0, val);
        }
        else if (nextStateInfo.length > 0)
        {
            _animator.Play(nextStateInfo.shortNameHash, 0, val);
        }
    }

    public void PlayAnim(AnimTrigger animTrigger)
    {
        // Same reset-then-set order as PlayAnimRun, so only the requested trigger is pending.
        var id = AnimTriggers.ToId(animTrigger);
        ResetAllTrigger();
        _animator.SetTrigger(id);
    }

    public void SetFX(string name, bool value)
    {
        for (int i = 0; i < _moveFx.Length; i++)
        {
            var fx = _moveFx[i];
            fx.SetBool(name, value);
        }
    }

    #region events
    /// <summary>
    /// Called from an animation event. In Playback mode it does nothing, because Update fires the
    /// recorded event on the matching frame instead.
    /// </summary>
    public void OnAnim_Attack_Fire()
    {
        if(_replayManager != null && _replayManager.ReplayMode == ReplayMode.Record)
        {
            var record = new PB.RCharAnim_AttackFire();
            record.CharId = _charUid;

            _replayManager.Add_FrameRecord(_battle.BattleFrame, PB.RType.CharAnimAttackFire, record);
            _onAttackFire.Invoke();
        }
        else if(_replayManager == null || _replayManager.ReplayMode == ReplayMode.None)
        {
            _onAttackFire.Invoke();
        }
    }

    public void OnAnim_Die_Finish()
    {
        _onDieFinish.Invoke();
    }

    public void OnFX_Move()
    {
        SoundManager.SFX_Play(_runAudio);
    }
    
    public void PlayEffectFadeOut()
    {
        PlayDOTween("FadeOut");
    }
 
	public void PlayEffectFadeIn()
    {
        PlayDOTween("FadeIn");
    }

    void OnIdleAnimEnter()
    {
        _onIdleEnter.Invoke();
    }
    #endregion

    /// <summary>
    /// After 0.05s, only if a transition into Run is underway, restarts Run at a random point
    /// between 20% and 40%.
    /// </summary>
    IEnumerator ChangeAnimRunOffset()
    {
        yield return new WaitForSeconds(0.05f);

        float val = UnityEngine.Random.Range(0.2f, 0.4f);
        AnimatorStateInfo nextStateInfo = _animator.GetNextAnimatorStateInfo(0);
        if (nextStateInfo.IsName(AnimTriggers.Run))
        {
            _animator.Play(nextStateInfo.shortNameHash, 0, val);
        }
    }

    /// <summary>
    /// The id selects which DOTween animation to play on this gameObject, such as "FadeOut" or
    /// "FadeIn".
    /// </summary>
    void PlayDOTween(string id)
    {
        GameUtils.PlayDOTween(gameObject, id);
    }
}
