// The main scene, built as the engine would load it: the canvases (MainUi.cs), then the world (MainWorld.cs: player,
// camera, managers, object pool with its prefabs, paths), then the links between the two. Fields are set while
// building; the engine runs Awake and OnEnable afterwards, per component in creation order.
using UnityEngine;

static partial class MainScene
{
	// Made by MainWorld.cs, linked to the canvases by MainUi.cs.
	static GameObject player, mainCamera;
	static CharacterControls characterControls;
	static CharacterCustomizer characterCustomizer;
	static MoveInPathPlayer moveInPathPlayer;
	static TrailController trailController;
	static SmoothFollow smoothFollow;
	static CameraMovementAnimation cameraMovementAnimation;
	static RotateCamera rotateCamera;
	static GameManager gameManager;
	static LayoutManager layoutManager;
	static ObjectPool objectPool;
	static MissionManager missionManager;
	static AudioManager audioManager;
	static TutorialManager tutorialManager;
	static IntroManager introManager;
	static FacebookHandler facebookHandler;
	static SmartIAPListener smartIAPListener;
	static PurchaseCheckingScript purchaseCheckingScript;

	public static void Build()
	{
		BuildUi();
		BuildWorld();
		LinkUi();
	}
}
