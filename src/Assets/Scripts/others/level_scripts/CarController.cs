/*
 * Holds a Car data object and places it in the world. A spawned car gets an owner, spline and lift
 * flag through GenerateCar and moves to the car's position. A pre-placed car with a spline builds
 * its own Car in Update once a spline area and LevelController exist, using EnabledAtStart and the
 * transform's current position. carHasBeenGenerated keeps either path from running twice.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarController : MonoBehaviour {

    [Header("Settings")]
    [SerializeField]
    [Range(3, 5)]
    private float InteractionRange = 4.0f;
    [SerializeField]
    [Tooltip("If set to true, then the car is interactable without needing to win an encounter against an NPC who can give you a lift")]
    private bool EnabledAtStart = false;

    [Header("Only set these values for pre-placed cars")]
    [SerializeField]
    private BezierSpline spline;

    [Header("Debug values -- Do not set these")]
    [SerializeField]
    public Car CarData;
    bool carHasBeenGenerated = false;

    public void GenerateCar(NPC owner, BezierSpline spline, bool levelupScreenAtLift) {
        carHasBeenGenerated = true;
        CarData = new Car(owner, spline, InteractionRange, true, levelupScreenAtLift);
        UpdatePosition();
    }

    private void UpdatePosition() {
        transform.position = CarData.Position;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(1f, 1f, 0f, 0.5f);
        Gizmos.DrawSphere(transform.position, InteractionRange);
    }

    // Update is called once per frame
    void Update () {
		// Waits until the spline has an area and a LevelController exists, since the car reads the
		// level-end lift setting from it.
		if (spline != null && spline.area != null && !carHasBeenGenerated && Singleton<LevelController>.Instance != null) {
            carHasBeenGenerated = true;
            CarData = new Car(null, spline, InteractionRange, EnabledAtStart, Singleton<LevelController>.Instance.LevelUpScreenAtLevelEnd);
            CarData.SetPosition(transform.position);
        }
    }
    
}
