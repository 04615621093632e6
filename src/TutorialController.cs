/*
 * Runs a three-step tutorial: hold move right, then hold move left, then show the attack hint.
 * ShowTutorial subscribes to TouchHandler's move events. Each step needs about half a second of
 * held input, counted by adding the frame time on each event, before it advances and unsubscribes
 * its handler. A single camera-parented move hint is moved between sides, and the attack hint
 * follows the player's fire position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.Serialization;


public class TutorialController : MonoBehaviour
{
   public TutorialState TutorialState;
   public bool IsTutorial=false;
   public static TutorialController Instance;
   public GameObject AttackTutorialPrefab;
   public GameObject MoveTutorialPrefab;

   GameObject _curAttackTutorial;
   MoveTutorial _curMoveTutorial;

   float _countTime;
   void Awake()
   {
      Instance = this;
   }

   public void ShowTutorial()
   {
      ActionPhase.IsShowDailyRewardOnLevelFinish = true;
      IsTutorial = true;
      ShowMoveRightTotorial();
      TouchHandler.OnMoveRight += OnMoveRight;
      TouchHandler.OnMoveLeft += OnMoveLeft;
   }
   void OnMoveRight()
   {
      // Half a second of held right input must build up before the step advances, which is about
      // 30 events at 60 fps.
      if (_countTime < 0.5f)
      {
         _countTime += Time.deltaTime;
         return;
      }

      if (TutorialState != TutorialState.MoveRight) return;
      ShowMoveLeftTotorial();
      TouchHandler.OnMoveRight -= OnMoveRight;
   }

   void OnMoveLeft()
   {
      // Left input during the move-right step must not fill the shared hold timer.
      if (TutorialState != TutorialState.MoveLeft) return;
      if (_countTime < 0.5f)
      {
         _countTime += Time.deltaTime;
         return;
      }

      // Leaving the left step hides the move hint, which also clears IsTutorial, and then shows
      // the attack hint.
      HideMoveTutorial();
      ShowAttackTutorial();
      TouchHandler.OnMoveLeft -= OnMoveLeft;
   }

   public void ShowMoveLeftTotorial()
   {
      // Resets the shared timer, so the left step needs its own full half second.
      _countTime = 0;
      TutorialState = TutorialState.MoveLeft;
      ShowMoveTutorial(new Vector3(-9, 0), false);
   }

   public void ShowMoveRightTotorial()
   {
      _countTime = 0;
      TutorialState = TutorialState.MoveRight;
      ShowMoveTutorial(new Vector3(9, 0), true);
   }
   
   public void ShowAttackTutorial()
   {
        // A new hint is created on each call, and HideAttackTutorial destroys only the latest one
        // stored.
        var followTarget = Instantiate(AttackTutorialPrefab).GetComponent<FollowTarget>();
        followTarget.Target = ActionPhase.instance.Player.FirePosition;
        followTarget.GetComponent<AttackTutorial>().Player = ActionPhase.instance.Player;
      _curAttackTutorial = followTarget.gameObject;
   }
   public void ShowMoveTutorial(Vector3 position,bool isRight)
   {
      // Created once and reused for both directions until HideMoveTutorial destroys it.
      if (_curMoveTutorial == null)
      {
         _curMoveTutorial = Instantiate(MoveTutorialPrefab).GetComponent<MoveTutorial>();
         _curMoveTutorial.transform.SetParent(Camera.main.transform);
      }
      
      // Local z 10 places the hint ten units in front of the camera along its view, and x ±9 puts
      // it at the right or left side.
      position.z = 10;
      _curMoveTutorial.transform.localPosition = position;
      if (isRight)
      {
         _curMoveTutorial.SetMoveRight();
      }
      else
      {
         _curMoveTutorial.SetMoveLeft();
      }
   }

   public void HideAttackTutorial()
   {
      if (_curAttackTutorial != null)
      {
         Destroy(_curAttackTutorial);
         _curAttackTutorial = null;
      }
   }

   public void HideMoveTutorial()
   {
      if (_curMoveTutorial != null)
      {
         Destroy(_curMoveTutorial.gameObject);
         _curMoveTutorial = null;
      }

      IsTutorial = false;
   }
   
}
