/*
 * Base for pickup items: it adds a trigger sphere, runs a respawn cycle driven by an optional
 * SO_PickupSpawnerBase, and registers the item with AiSceneManager. Awake decides whether the item
 * has a timer; an item with no positive respawn time starts active and stays active when picked
 * up. Subclasses set _itemType after calling base.Awake and call WasPickedUp from their triggers,
 * and Update then counts down and reactivates the item, notifying the manager.
 */
using UnityEngine;
using UnityEngine.AI;
using ZALDATEC;

namespace ZALDATEC {
    public partial class AiItem : MonoBehaviour, IItem, IEntity {

        #region IEntity

        public int                      id { get; set; }
        public int                      gameRoundObjectIndex { get; set; }
        public EntityType               entityType { get { return EntityType.Item; } }
        public Vector3                  position { get { return transform.position; } set { transform.position = value; } }
        public event EntityEvent        entityEvent;

                                        GameObject IEntity.gameObject { get { return gameObject; } }

        #endregion

        #region IItem

        public ItemType                 itemType { get { return _itemType; } }
        public float                    lastPickupTime { get { return _lastPickupTime; } }
        public float                    timeUntilRespawn { get { return _timeUntilRespawn; } }
        
        public float                    distanceAddition { get { return _distanceAddition; } }

        public bool                     isActive { get { return _isActive; } }

        public virtual GameObject       Imposter { get { return null; } }

        #endregion

        public virtual void Awake() {
            // A 0.5 radius sphere centered 0.5 up has its bottom at the item's origin.
            SphereCollider sphereCollider = gameObject.AddComponent<SphereCollider>();
            sphereCollider.isTrigger = true;
            sphereCollider.radius = 0.5f;
            sphereCollider.center = new Vector3(0.0f, 0.5f, 0.0f);

            SO_PickupSpawnerBase spawnerBase = GetComponent<SO_PickupSpawnerBase>();

            if(spawnerBase != null) {
                // A timed item starts inactive, so it first appears when Update sees Time.time
                // pass this value; a delay of 10 set at time 0 activates it after time 10.
                respawnTimer = Time.time + spawnerBase.DelayTillFirstSpawn;

                if(spawnerBase.RespawnTime > 0.0f) {
                    _respawnTime        = spawnerBase.RespawnTime;
                    _timeUntilRespawn   = _respawnTime;
                    _hasTimer = true;
                }
                else {
                    _isActive = true;
                }
            }
            else {
                _isActive = true;
            }

            minimapObject = GetComponent<MinimapObject>();
        }

        private void Start() {

            if(AiSceneManager.Instance != null) {
                AiSceneManager.Instance.RegisterEntity(this);
            }
        }

        private void Update() {
            // _timeUntilRespawn is only a countdown for display; reactivation is decided by
            // respawnTimer.
            if(!_isActive && _hasTimer) {
                if(respawnTimer < Time.time) {
                    _isActive = true;
                    // Timed items need a MinimapObject, since both reactivation and pickup set its
                    // target's visibility.
                    minimapObject.MinimapTarget.visible = true;
                    _timeUntilRespawn = _respawnTime;
                    AiSceneManager.Instance.ItemRespawned(this);
                }
                else {
                    _timeUntilRespawn -= Time.deltaTime;
                }
            }
        }

        /// <summary>
        /// Registration happens in Start, which runs only once, so an item that is disabled and
        /// enabled again is not registered again here.
        /// </summary>
        private void OnDisable() {

            if(AiSceneManager.Instance != null) {
                AiSceneManager.Instance.UnRegisterEntity(this);
            }
        }

        /// <summary>
        /// Items without a timer ignore pickups and stay active; a timed item with a 30 second
        /// respawn picked up at 100 becomes active again after 130.
        /// </summary>
        public void WasPickedUp() {
            if(_hasTimer) {
                Debug.Log("WasPickedUp()    -   " + name);
                
                _lastPickupTime         = Time.time;
                respawnTimer            = _lastPickupTime + _respawnTime;
                _isActive               = false;

                minimapObject.MinimapTarget.visible = false;

                AiSceneManager.Instance.ItemWasPickedUp(this);
            }
        }

    }

}
