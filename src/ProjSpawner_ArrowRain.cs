/*
 * Aims each child of an arrow-rain spawner at its own spot in a fixed pattern around the enemy
 * formation's center. The inherited spawn path passes every new child to OnProjectile_Created.
 * When _destRandom is non-zero, that method takes the first remaining entry of offsets, adds it to
 * the center, and points the child, its movement graph and an optional shadow there. offsets is
 * shared by all children of one spawner and shrinks by one per child.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProjSpawner_ArrowRain : ProjectileSpawner
{
    #region __PUBLIC__
    public List<Vector2> offsets;
    public Vector2 _destRandom = Vector2.zero;

    #endregion

    protected override void OnAwake()
    {
        base.OnAwake();
        // Eight offsets, used in list order: the first child lands on the center, the second 0.6
        // below it, the third 1 to the right, and so on.
        offsets = new List<Vector2>()
        {
            new Vector2(0.0f, 0f), new Vector2(0f, -0.6f), new Vector2(1f, 0f), new Vector2(1f, -0.6f), new Vector2(-1f, 0f) , new Vector2(-1f, -0.6f),
            new Vector2(0.0f, 0.6f), new Vector2(0f, -1.2f),

        };
    }

    protected override void OnProjectile_Created(Projectile projectile)
    {
        // Unlocked, the child may collide with any valid character, not only the one its TargetId
        // names.
        projectile.TargetLock = false;

        if (_destRandom != Vector2.zero)
        {
            MovementGraph graph = projectile.GetComponent<MovementGraph>();
            GameObject shadowRef = projectile._data.ShadowRef;
            Vector3 formationCenter = BattleUtils.GetCenterOfFormationTeam(projectile.EnemyTeam);
            if (offsets.Count > 0)
            {
                formationCenter.x += offsets[0].x;
                formationCenter.y += offsets[0].y;
                // Each offset is used once. Once the list is empty, later children aim at the bare
                // center; the ninth child of one spawner is the first to do so.
                offsets.RemoveAt(0);
            }
            projectile.TargetPosition = formationCenter;
            if (graph != null)
            {
                // This overrides the end point OnProjectile_Creating set to the spawner's target,
                // so the flight path ends at the offset spot.
                graph.EndPoint = formationCenter;
                if (shadowRef != null)
                {
                    GameObject shadow = Instantiate(shadowRef);
                    MovementGraphShadow scriptShadow = shadow.GetComponent<MovementGraphShadow>();
                    // The shadow copies the graph's points only after EndPoint is replaced, so it
                    // matches the shifted path.
                    scriptShadow.Attach(graph);
                    scriptShadow.StartPosition = graph.StartPoint;
                    scriptShadow.EndPosition = graph.EndPoint;
                }
            }
        }
    }

    protected override IEnumerator OnExplode_Times(Character target, Vector3 position)
    {
        if (_numOfChild > 1)
        {
            StartCoroutine(CreateProjectiles(position));
        }
        else
        {
            Projectile projectile = OnProjectile_Creating(transform.position, position, target.Id, 0);
            OnProjectile_Created(projectile);
            OnProjectile_LateCreated(projectile);
            DestroyProjectile();
        }

        yield return null;
    }
}
