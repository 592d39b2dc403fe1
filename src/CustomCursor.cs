/*
 * Draws a software cursor as a chain of 20 sprite pairs. This object is the head, which
 * UpdateLocation places at the mouse, and each later step is pulled toward the step before it
 * every frame, so the chain trails the pointer. Steps turn green while the left button is held and
 * red otherwise. After three seconds without movement or a press, the chain is moved far to the
 * right. The first movement afterwards snaps the tail back onto the head.
 */
using UnityEngine;
using System.Linq;

public class CustomCursor : MonoBehaviour {

    public Camera uiCamera;
    public static bool DisableSound = false;
    public Transform SpritePrefab;

    private Vector3 LastMousePos;
    private float LastMovementTime;
    private float LastUpdateTime;
    private float MaxSeparation = 10f;

    /// <summary>
    /// Slot 0 is this object's own transform; slots 1 to 19 are new Step objects made by
    /// SpawnChilds, all sharing the same parent.
    /// </summary>
    private Transform[] TrailSteps = new Transform[20];
    private UISprite[] TrailStepsSprites = new UISprite[20];
    private Color ColorSelected = new Color(Color.green.r, Color.green.g, Color.green.b, 1f);
    private Color ColorUnSelected = new Color(234 / 255f, 18 / 255f, 18 / 255f, 1f);

    public void Start() {
        LastMousePos = Input.mousePosition;
        LastMovementTime = Time.realtimeSinceStartup;
        SpawnChilds();
    }

    public void Update() {
        UpdateLocation();
        if (!Application.isEditor) {
            Cursor.visible = false;
        }

        float CurrentTime = Time.realtimeSinceStartup;
        float DeltaTime = CurrentTime - LastUpdateTime;
        LastUpdateTime = Time.realtimeSinceStartup;

        float DeltaTimeSinceLastMovement = CurrentTime - LastMovementTime;

        Color StepColor = Input.GetMouseButton(0) ? ColorSelected : ColorUnSelected;
        TrailStepsSprites[0].color = StepColor;

        // Update Trail
        float delta = DeltaTime * 1100;
        for (int i = 1; i < TrailSteps.Length; ++i) {
            Vector3 v = TrailSteps[i].localPosition - TrailSteps[i - 1].localPosition;
            float Mag = v.magnitude;
            // The shrink per frame is delta times ((26 - i) / 20) cubed. At 60 frames per second
            // delta is about 18.3, so step 1 (factor about 1.95) loses up to about 36 units and
            // step 19 (factor about 0.043) loses under 1, and the tail nearest the head catches up
            // fastest.
            Mag = Mathf.Max(0, Mag - delta * Mathf.Pow((TrailSteps.Length * 1.3f - i) / TrailSteps.Length, 3));
            v = v.normalized * Mathf.Min(Mag, MaxSeparation);
            // While idle for over three seconds, each step sits another 100000 units to the right
            // of the one before it, so the whole tail lands off screen.
            TrailSteps[i].localPosition = TrailSteps[i - 1].localPosition + v + Vector3.right * (DeltaTimeSinceLastMovement > 3f ? 100000 : 0);
            TrailStepsSprites[i].color = StepColor;
        }

        if (DeltaTimeSinceLastMovement > 3f) { // make it invisible after a long time without movement
            this.transform.localPosition = Vector3.right * 100000f;
        }
    }

    private void UpdateLocation() {
        Vector3 MousePos = Input.mousePosition;
        float CurrentTime = Time.realtimeSinceStartup;
        float TimeSinceLastMove = CurrentTime - LastMovementTime;
        if (Vector3.Distance(MousePos, LastMousePos) > 0.1f || Input.GetMouseButton(0)) {
            LastMovementTime = CurrentTime;
        }
        LastMousePos = MousePos;

        float DeltaTimeSinceLastMovement = CurrentTime - LastMovementTime;

        if (uiCamera != null) {
            MousePos.x = Mathf.Clamp01(MousePos.x / Screen.width);
            MousePos.y = Mathf.Clamp01(MousePos.y / Screen.height);
            this.transform.position = uiCamera.ViewportToWorldPoint(MousePos);
        }
        else {
            // Without a camera the screen centre becomes the local origin: on a 1920 by 1080
            // screen, a mouse at (960, 540) maps to (0, 0).
            MousePos.x -= Screen.width * 0.5f;
            MousePos.y -= Screen.height * 0.5f;
            this.transform.localPosition = MousePos;
        }

        this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, -40);

         // Jiggle when pressed
        if (Input.GetMouseButton(0)) {
            this.transform.localPosition += new Vector3(Random.value, Random.value, 0) * 5; 
        }

        // Sound
        if (Input.GetMouseButton(0) && !DisableSound && (cGame.Game == null || !cGame.GameType.IsPlaying || cGame.IsPaused())) {
            if (!GetComponent<AudioSource>().isPlaying) {
                GetComponent<AudioSource>().volume = 0.15f;
                GetComponent<AudioSource>().Play();
            }
        }
        else {
            if (GetComponent<AudioSource>().isPlaying) {
                GetComponent<AudioSource>().Pause();
            }
        }

        // On wake up from sleep
        if (TimeSinceLastMove > 3 && DeltaTimeSinceLastMovement < 3) {
            for (int i = 1; i < TrailSteps.Length; ++i) {
                TrailSteps[i].localPosition = this.transform.localPosition;
            }
        }
    }

    public void SpawnChilds() {
        for (int i = 0; i < TrailSteps.Length; ++i) {
            GameObject go;
            if (i == 0) {
                go = gameObject;
            }
            else {
                go = new GameObject("Step");
            }

            TrailSteps[i] = go.transform;
            go.transform.parent = this.transform.parent;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;

            float Angle = Random.Range(0, 360);
            float Scale = Mathf.Lerp(1f, 0.5f, (float)i / TrailSteps.Length);
            AddChild(go.transform, true, Angle, Scale);
            AddChild(go.transform, false, Angle, Scale);

            TrailStepsSprites[i] = TrailSteps[i].GetChild(1).GetComponent<UISprite>();
        }
    }

    private void AddChild(Transform Parent, bool IsStroke, float Angle, float Scale) {
        Transform Child = Transform.Instantiate(SpritePrefab);
        Child.parent = Parent;
        UISprite reference = Child.GetComponent<UISprite>();
        reference.MakePixelPerfect();
        // The stroke is 35 and the fill 30 times Scale, truncated, so at step 19 (Scale 0.525)
        // they are 18 and 15. The fill's higher depth draws it over the white stroke, leaving a
        // white rim.
        reference.width = (int)((IsStroke ? 35 : 30) * Scale);
        reference.height = (int)((IsStroke ? 35 : 30) * Scale);
        reference.depth = IsStroke ? 900 : 950;
        reference.color = IsStroke ? Color.white : Color.red;
        Child.transform.localRotation = Quaternion.Euler(0, 0, Angle);
    }

    public void SpawnNewTrailSprite() {
    }

    public void SpawnTrailSpriteAtLocation(Vector3 Loc) {

    }

}
