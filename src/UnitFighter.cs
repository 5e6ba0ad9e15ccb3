using UnityEngine;

namespace TowerDefense
{
    /// <summary>
    /// Cat soldier spawned by a SlowTower. It holds a post, fights the nearest creep within
    /// AttackRange of that post and heals while it is not fighting.
    /// </summary>
    public class UnitFighter : MonoBehaviour
    {
        public float HP = 10f;
        public float fullHP = 10f;
        public float MeleeDamage = 1f;
        public float AttackRange = 10f;     // radius round the post in which creeps are fought
        public float HealPerSecond = 0.001f;
        public float WalkSpeed = 1.5f;

        private const float MeleeReach = 0.5f;      // close enough to hit
        private const float AttackInterval = 1f;    // one hit a second

        private Vector3 spawnPosition;      // where it was created, i.e. the tower
        private Vector3 defaultPosition;    // its post
        private Vector3 walkTarget;
        private bool walking = false;
        private bool returning = false;     // tower sold, walking home to be removed

        private UnitCreep target = null;
        private bool fighting = false;
        private float attackDelay = 0f;

        void Start()
        {
            // SlowTower calls WalkToPoint right after Instantiate, before Start, and the fighter
            // has not moved yet, so this is still the tower's position.
            spawnPosition = transform.position;

            GlobalGameData.instance.Stat_FighterTrained++;
        }

        void Update()
        {
            if (attackDelay > 0)
                attackDelay -= Time.deltaTime;

            if (returning)
            {
                // Walks home and is removed on arrival, whatever is around.
                if (MoveTo(spawnPosition))
                    Destroy(gameObject);
                return;
            }

            // A destroyed creep compares equal to null, so a killed target starts a new search.
            if (target == null)
            {
                target = FindTarget();

                // No creep left after a fight: go back to the post.
                if (target == null && fighting)
                {
                    fighting = false;
                    WalkToPoint(defaultPosition);
                }
            }

            if (target != null)
            {
                fighting = true;
                Fight();
            }
            else
            {
                if (walking)
                {
                    if (MoveTo(walkTarget))
                        walking = false;
                }

                // Heals only while not fighting, up to fullHP.
                HP = Mathf.Min(fullHP, HP + HealPerSecond * Time.deltaTime);
            }
        }

        /// <summary>
        /// Walks to the target and hits it once a second once within reach.
        /// </summary>
        void Fight()
        {
            Vector3 pos = target.transform.position;
            if (Vector3.Distance(transform.position, pos) > MeleeReach)
            {
                MoveTo(pos);
                return;
            }

            if (attackDelay <= 0)
            {
                target.ApplyDamage(MeleeDamage);
                attackDelay = AttackInterval;
            }
        }

        /// <summary>
        /// Returns the creep within AttackRange of the post that is nearest to the fighter, or
        /// null when there is none.
        /// </summary>
        UnitCreep FindTarget()
        {
            Collider[] colliders = Physics.OverlapSphere(defaultPosition, AttackRange);

            UnitCreep best = null;
            float bestdistance = float.MaxValue;
            for (int i = 0; i < colliders.Length; i++)
            {
                UnitCreep c = colliders[i].GetComponent<UnitCreep>();
                if (c == null)
                    continue;

                float d = Vector3.Distance(transform.position, c.transform.position);
                if (d < bestdistance)
                {
                    bestdistance = d;
                    best = c;
                }
            }
            return best;
        }

        /// <summary>
        /// Steps towards pos at WalkSpeed; returns true once there.
        /// </summary>
        bool MoveTo(Vector3 pos)
        {
            transform.position = Vector3.MoveTowards(transform.position, pos, WalkSpeed * Time.deltaTime);
            return transform.position == pos;
        }

        public void WalkToPoint(Vector3 pos)
        {
            walkTarget = pos;
            walking = true;
        }

        /// <summary>
        /// The post it holds and searches round, and goes back to after a fight.
        /// </summary>
        public void SetDefaultPosition(Vector3 pos)
        {
            defaultPosition = pos;
        }

        /// <summary>
        /// Sent by area damage (e.g. Toxic) to every collider in range.
        /// </summary>
        void AOEDamage(float dmg)
        {
            // Already dying: Destroy only takes effect at the end of the frame.
            if (HP <= 0)
                return;

            HP -= dmg;
            if (HP <= 0)
            {
                GlobalGameData.instance.Stat_FighterKilled++;
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Tower sold: walks back to the tower and is removed there.
        /// </summary>
        public void ReturnToBase()
        {
            returning = true;
            target = null;
        }

        /// <summary>
        /// Tower destroyed: removed at once.
        /// </summary>
        public void DestroyForever()
        {
            Destroy(gameObject);
        }
    }
}
