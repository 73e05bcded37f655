/*
 * A projectile whose explosion spawns child projectiles from _projectileRef instead of dealing
 * damage itself. With _numOfChild above 1, CreateProjectiles spawns the children toward the
 * explosion point, optionally spaced by _intervalSpawn. Otherwise one child is aimed at the hit
 * target. Every child passes through OnProjectile_Creating, the OnProjectile_Created hook and
 * OnProjectile_LateCreated, which records the spawn in record mode. In playback, OnUpdate rebuilds
 * children at their recorded frames with their recorded ids and positions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BRIVETO.Collision;
using BRIVETO.Sound;
using UnityEngine;

public class ProjectileSpawner : Projectile
{
    #region --- PUBLIC ---
    public float _intervalSpawn;
    public GameObject _projectileRef;
    public int _numOfChild = 1;
    /// <summary>
    /// Half-widths of the random shift applied to each child's start point. A zero vector disables
    /// the shift.
    /// </summary>
    public Vector2 _sourceRandom = Vector2.zero;
    #endregion

    protected override void OnUpdate()
    {
        base.OnUpdate();
        #region REPLAY_PLAYBACK
        if (_replayManager.ReplayMode == ReplayMode.Playback)
        {
            // Entries for the current frame are removed as they are rebuilt, and the index only
            // advances past kept entries.
            for (int index = 0; index < _rProjectile.CreateChildren.Count;)
            {
                PB.RProjSpawner_CreateChild create = _rProjectile.CreateChildren[index];
                if (create.BattleFrame == _battle.BattleFrame)
                {
                    Vector3 startPos = ReplayUtils.Parse_Vector(create.StartPos);
                    Vector3 targetPos = ReplayUtils.Parse_Vector(create.TargetPos);
                    int childId = create.ChildId;
                    int targetId = create.TargetId;
                    // Only OnProjectile_Creating runs here. The recorded target position was taken
                    // after OnProjectile_Created, so subclass changes made there come back through
                    // it.
                    OnProjectile_Creating(startPos, targetPos, targetId, childId);
                    _rProjectile.CreateChildren.RemoveAt(index);
                }
                else
                {
                    index++;
                }
            }
        }
        #endregion
    }

    protected override IEnumerator OnExplode_Times(Character target, Vector3 position)
    {
        if (_numOfChild > 1)
        {
            StartCoroutine(CreateProjectiles(position));
        }
        else
        {
            // A single child keeps the hit target's id and gets a newly generated projectile id.
            Projectile projectile = OnProjectile_Creating(transform.position, position, target.Id, 0);
            OnProjectile_Created(projectile);
            OnProjectile_LateCreated(projectile);
            DestroyProjectile();
        }

        yield return null;
    }

    protected virtual void OnProjectile_Created(Projectile projectile)
    {

    }

    protected void OnProjectile_LateCreated(Projectile projectile)
    {
        #region REPLAY_RECORD
        // This runs after OnProjectile_Created, so the recorded positions include any changes made
        // there.
        if (_replayRecord)
        {
            PB.RProjSpawner_CreateChild create = new PB.RProjSpawner_CreateChild();
            create.BattleFrame = _battle.BattleFrame;
            create.SpawnerId = _id;
            create.ChildId = projectile.Id;
            create.TargetId = projectile.TargetId;
            create.StartPos = ReplayUtils.Parse_Vector(projectile.StartPosition);
            create.TargetPos = ReplayUtils.Parse_Vector(projectile.TargetPosition);
            _rProjectile.CreateChildren.Add(create);
        }
        #endregion
    }

    protected IEnumerator CreateProjectiles(Vector3 targetPosition)
    {
        // startPos is not reset between children, so each random shift adds to the previous
        // child's. For example, x shifts of +0.3 then -0.1 put the second child 0.2 from the
        // spawner. Shifted children also get z -9.
        Vector3 startPos = transform.position;
        for (int i = 0; i < _numOfChild; i++)
        {
            if (_sourceRandom != Vector2.zero)
            {
                float randomX = UnityEngine.Random.Range(-_sourceRandom.x, _sourceRandom.x);
                float randomY = UnityEngine.Random.Range(-_sourceRandom.y, _sourceRandom.y);

                startPos.x += randomX;
                startPos.y += randomY;
                startPos.z = -9f;
            }
            // Children created here get target id 0 and a generated projectile id.
            Projectile projectile = OnProjectile_Creating(startPos, targetPosition, 0, 0);
            OnProjectile_Created(projectile);
            OnProjectile_LateCreated(projectile);

            // No wait follows the last child; the spawner is destroyed once all children exist.
            if (_intervalSpawn > 0 && i < _numOfChild - 1)
            {
                yield return new WaitForSeconds(_intervalSpawn);
            }
        }
        DestroyProjectile();
        yield return null;
    }

    protected virtual Projectile OnProjectile_Creating(Vector3 startPosition, Vector3 targetPosition, int targetId, int projPrefferredId)
    {
        GameObject prefab = Instantiate(_projectileRef);
        Projectile projectile = prefab.GetComponent<Projectile>();
        MovementGraph graph = prefab.GetComponent<MovementGraph>();
        int projId = projPrefferredId;
        // An id of 0 means a new id is generated. Playback passes the recorded id so the child
        // finds its replay data.
        if (projId == 0)
        {
            projId = BattleUID.GenerateProjectileId();
        }
        prefab.name = _projectileRef.name + " " + projId;
        prefab.layer = LayerMask.NameToLayer(ObjectLayers.Projectile);
        prefab.transform.position = startPosition;
        projectile.Id = projId;
        // Instantiate has already run the child's Awake. These values are set before its Start
        // copies them into its damage record, and setting Team also flips its graphic.
        projectile.Team = _team;
        projectile.PreferredTarget = _preferredTarget;
        projectile.TargetPosition = targetPosition;
        projectile.TargetId = targetId;
        projectile.Owner = _owner;
        projectile.OwnerId = _ownerId;
        projectile.OwnerClass = _ownerClass;
        projectile.Accuracy = _accuracy;
        projectile.Damage.CopyFrom(_damage);
        if (graph != null)
        {
            graph.StartPoint = startPosition;
            graph.EndPoint = targetPosition;
            graph.Active = true;
        }
        return projectile;
    }
}
