/*
 * Player state: movement speed, current area and spline, search and flip flags, stats and clue
 * book. Position and direction along the spline are computed lazily and cached until
 * DistanceAlongSpline changes. The constructor publishes the new object as Player.Instance.
 */
using UnityEngine;

 [System.Serializable]
    public class Player
    {
        /// <summary>
        /// Points at the most recently constructed Player; each constructor call overwrites it.
        /// </summary>
        public static Player Instance;

        // Movement
        public float MovementSpeed;

        // Location
        public Area CurrentArea;
        public BezierSpline CurrentSpline;

    // State
        private bool isSearching;

        private bool isPlayerFlipped;
        [SerializeField]
        private float distanceAlongSpline;

        private Vector3 position;
        private Vector3 direction;

        // Cached states
        private bool isPositionDirty = true;
        private bool isDirectionDirty = true;

        public PlayerStats MyPlayerStats { get; private set; }
        public Cluebook MyClueBook { get; private set; }

        // Properties
        public bool IsSearching
        {
            get {return isSearching;}
            set {isSearching = value;}
        }

        public bool IsPlayerFlipped
        {
            get { return isPlayerFlipped; }
            set { isPlayerFlipped = value; }
        }
        
        /// <summary>
        /// Writing through this setter marks both cached values stale, so the next getter call
        /// resamples the spline.
        /// </summary>
        public float DistanceAlongSpline
        {
            get { return distanceAlongSpline; }
            set
            {
                distanceAlongSpline = value;

                isDirectionDirty = true;
                isPositionDirty = true;
            }
        }

        /// <summary>
        /// Samples only when stale, so CurrentSpline must be set before the first call after a
        /// distance change.
        /// </summary>
        public Vector3 GetPosition()
        {
            if (isPositionDirty)
            {
                position = CurrentSpline.GetPointAtDistance(distanceAlongSpline);
                isPositionDirty = false;
            }

            return position;
        }

        public Vector3 GetSplineDirection() 
        {
            if (isDirectionDirty)
            {
                direction = CurrentSpline.GetDirectionAtDistance(distanceAlongSpline);
                isDirectionDirty = false;
            }

            return direction;
        }

        // Methods
        public void SetPlayerStats(PlayerStats stats)
        {
            MyPlayerStats = stats;
        }

        /// <summary>
        /// Both caches start stale, so the first read samples the spline. MyPlayerStats stays null
        /// until SetPlayerStats is called.
        /// </summary>
        public Player()
        {
            Instance         = this;
            CurrentArea      = null;
            CurrentSpline    = null;
            MovementSpeed    = 3.0f;
            position         = Vector3.zero;
            direction        = Vector3.one;
            distanceAlongSpline = 0.0f;
            isPositionDirty  = true;
            isDirectionDirty = true;
            MyClueBook       = new Cluebook();
        }
    }
