/*
 * A projectile that caches its graphic's Animator on awake and sets that Animator's Stop trigger
 * after the base destroy step has run.
 */
using UnityEngine;

public class Proj_Meteor : Projectile {
  private Animator      _animator;

  public Proj_Meteor() {

  }

  protected override void OnAwake() {
    base.OnAwake();

    _animator = _graphic.GetComponent<Animator>();
  }

  protected override void DestroyProjectile() {
    base.DestroyProjectile();

    _animator.SetTrigger("Stop");
  }
}
