using UnityEngine;

/// <summary>
/// A piece of the magic wand, the golden shovel and the super block: chases its target cube and
/// clears it by super power, first giving it PowerFlag's power when there is one. Counted in
/// FlyingPropsNum while it flies.
/// </summary>
public class Props3PowerScript1 : MonoBehaviour {

    // Panel units per second, about fifteen tiles.
    private const float MOVE_SPEED = 1200.0f;

    // The target cube's transform; the piece follows it while the cube falls.
    public Transform targetTransform = null;
    // Power code the target takes before it is cleared; -1 none, -2 the golden shovel.
    public int PowerFlag = -1;
    public GameCube cubeScript = null;
    // Set for the super block's pieces: the cleared cube also breaks the type walls beside it.
    public bool CheckDestroyTypeWallFlag = false;

    void Start()
    {
        GameEngine.GetInstance().FlyingPropsNum++;
    }

    void Update()
    {
        // A target destroyed on the way ends the flight where the piece is.
        if (targetTransform == null)
        {
            PieceArrived();
            return;
        }

        // Both the piece and the cube sit on the game panel.
        Vector3 targetPos = new Vector3(targetTransform.localPosition.x, targetTransform.localPosition.y, transform.localPosition.z);
        float step = MOVE_SPEED * Time.deltaTime;
        if (Vector3.Distance(transform.localPosition, targetPos) <= step)
        {
            transform.localPosition = targetPos;
            PieceArrived();
            return;
        }
        transform.localPosition += (targetPos - transform.localPosition).normalized * step;
    }

    private void PieceArrived()
    {
        if (cubeScript != null && !cubeScript.IsDestroying())
        {
            if (PowerFlag > 0)
            {
                cubeScript.ChangeToPowerCube(PowerFlag);
            }
            if (CheckDestroyTypeWallFlag)
            {
                cubeScript.DestroyMeBySuperPower(false);
            }
            else
            {
                // The boosters' pieces clear the cube without waking the type walls beside it.
                cubeScript.DestroyMe(0, false);
            }
        }

        GameEngine.GetInstance().FlyingPropsNum--;
        GameObject.Destroy(gameObject);
        // Destroy takes effect at the end of the frame; this stops a second count in between.
        enabled = false;
    }
}
