/*
 * Records a respawn state when the line reaches this checkpoint and restores it when the line is
 * revived. EnterTrigger, called from CheckPointTrigger, stores this object as MainLine's
 * checkpoint, captures the facing direction, audio time and percentage, slides the text and pops
 * the diamond. Revival clears every tween, resets the scene's animated objects and clears the
 * trail, puts MainLine back at this transform, applies the revival fog and disables MainLine.
 * Invoke then chains SetFog after WaitTime and Restart after another WaitTime, and Restart
 * re-enables MainLine. Update looks up the MainLine, camera, tail and diamond references again
 * every frame, so both entry points need at least one Update to have run first.
 */
using AlsaTec.Animations;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

using AlsaTec.Camera;
namespace AlsaTec.Basic
{
    public class CheckPoint : MonoBehaviour
    {
        //=======================================================================================
        //宣告
        //=======================================================================================
        // D E C L A R A T I O N
        [HideInInspector]
        public Vector3 Pos;
        [HideInInspector]
        public float PosTime;
        private MainLine MainLine;
        public GameObject Text;
        public GameObject Diamond;

        public GameObject Particle;


        public float RevivalAudioTime;
        public int RevivalPercentage;
        /// <summary>
        /// When false, EnterTrigger leaves RevivalForward, RevivalAudioTime and RevivalPercentage
        /// at their Inspector values, so a level can set the respawn state by hand.
        /// </summary>
        public bool AutoRecord = true;

        /// <summary>
        /// Applied on revival both as MainLine.mainObjects.Forward and as MainLine's Euler angles.
        /// </summary>
        public Vector3 RevivalForward = Vector3.zero;


        bool Used;
        GameObject[] Tails;
        Diamond[] Diamonds;

        bool ParticleRunning;

        public UnityEvent TriggerEvents;
        public UnityEvent RevivalEvents;


        [Space]
        public MovingPosMax[] MovPos;
        public RatateMax[] MovRot;
        public ScaleMax[] MovSca;


        /// <summary>
        /// Unlike MovPos, MovRot, MovSca and DistUp, Start does not fill these three arrays, so
        /// only objects assigned in the Inspector get OnRevial on revival.
        /// </summary>
        public AddPos[] AddPos;
        public AddRotate[] AddRot;
        public AddScale[] AddSca;
        public DistanceUp[] DistUp;

        [HideInInspector]
        public CameraFollower SetCamera;

        /// <summary>
        /// Fog start distance that SetFog tweens back to after a revival.
        /// </summary>
        public float StartValue;
        /// <summary>
        /// Start places Pos at the text's x minus this and z plus this; with the text at (10, 3, 5)
        /// and the default 100, Pos becomes (-90, 0, 105), and EnterTrigger slides the text there
        /// over 2 seconds.
        /// </summary>
        public float TextAddPos = 100;
        private float ShootAngle = 60;

        [Space]
        [Header("Assassin New")]
        public bool AutoLineForward = true;


        public Vector3 LineForward = Vector3.zero;

        public float Order = 1;

        //=======================================================================================
        //开始
        //=======================================================================================
        // S T A R T
        void Start()
        {
            // The resting spot is offset diagonally from the text's placement; Pos.y stays 0.
            Pos.x = Text.transform.position.x - TextAddPos; Pos.z = Text.transform.position.z + TextAddPos;
            // The text starts fully transparent; CheckPointTextTrigger fades it in and SetColor
            // hides it again.
            Text.GetComponent<TextMesh>().color = new Color(0, 0, 0, 0);

            // These scene-wide searches replace any Inspector values for MovPos, MovRot, MovSca
            // and DistUp.
            MovPos = FindObjectsOfType<MovingPosMax>();
            MovRot = FindObjectsOfType<RatateMax>();
            MovSca = FindObjectsOfType<ScaleMax>();
            DistUp = FindObjectsOfType<DistanceUp>();

        }
        //=======================================================================================
        //更新
        //=======================================================================================
        // U P D A T E
        //=======================================================================================
        void Update()
        {
            // Because the lookups repeat every frame, LineTail pieces created at runtime are in
            // Tails by the time Revival destroys them.
            MainLine = FindObjectOfType<MainLine>();
            SetCamera = FindObjectOfType<CameraFollower>();
            Tails = GameObject.FindGameObjectsWithTag("LineTail");
            Diamonds = FindObjectsOfType<Diamond>();
        }
        //=======================================================================================
        //检查是否与玩家触碰
        //=======================================================================================
        // T R I G G E R
        //=======================================================================================
        public void EnterTrigger()
        {
                // The events run before the checkpoint is recorded, so listeners still see the
                // previous MainLine.CheckPoint.
                TriggerEvents.Invoke();

                MainLine.CheckPoint = gameObject; //保存为检查点


                if (AutoRecord)
                {
                // With AutoLineForward, the respawn direction is whatever MainLine faced when it
                // touched the checkpoint; otherwise the fixed LineForward is used.
                if (AutoLineForward)
                {
                    RevivalForward = MainLine.mainObjects.Forward;
                }
                else
                {
                    RevivalForward = LineForward;
                }

                    // Capturing the audio time here lets Revival seek the music back to the moment
                    // the line crossed this point.
                    RevivalAudioTime = MainLine.start_audio.time;
                    RevivalPercentage = MainLine.mainObjects.Percentage;
                }

                //进行Text文本位置变动
             Text.transform.DOMove(Pos, 2.0f).SetEase(Ease.InSine);

                // The burst and hide happen only while the diamond is visible, so a repeat trigger
                // skips them until its renderer is shown again.
                if (Diamond.GetComponent<MeshRenderer>().enabled == true)
                {
                    // The spawned particle object is destroyed 10 seconds after it is created.
                    Destroy(Instantiate(Particle, Diamond.transform.position, Quaternion.Euler(-90, 0, 0)), 10);


                    Diamond.GetComponent<MeshRenderer>().enabled = false;//隐藏该物体
               }


                //5秒后自动隐藏
                Invoke("SetColor", 5);



        }

        /// <summary>
        /// Called by name through Invoke 5 seconds after EnterTrigger; a CancelInvoke on this
        /// component before then, as Revival does, stops it.
        /// </summary>
        public void SetColor()
        {
            Text.GetComponent<TextMesh>().color = new Color(0, 0, 0, 0);
        }


        /// <summary>
        /// Puts the level back into the state captured at this checkpoint. Tweens are cleared first
        /// so that a running text move or fog tween does not overwrite the values being reset, and
        /// the OnRevial calls are scheduled before MainLine is moved.
        /// </summary>
        public void Revival()
        {
            // Clears every DOTween tween in the game, not just this object's, including running
            // fog and camera tweens.
            DOTween.Clear(false);
            RevivalEvents.Invoke();
            foreach (MovingPosMax i in MovPos)
            {
                // Invoke with zero delay schedules OnRevial by name on that object rather than
                // calling it directly; the CancelInvoke on the next line acts on this CheckPoint,
                // not on i.
                i.Invoke("OnRevial", 0f);
                CancelInvoke();
            }

            foreach (RatateMax i in MovRot)
            {
                i.Invoke("OnRevial", 0f);
                CancelInvoke();

            }

            foreach (ScaleMax i in MovSca)
            {
                i.Invoke("OnRevial", 0f);
                CancelInvoke();

            }

            foreach (AddPos i in AddPos)
            {
                i.Invoke("OnRevial", 0f);
                CancelInvoke();

            }
            foreach (AddRotate i in AddRot)
            {
                i.Invoke("OnRevial", 0f);
                CancelInvoke();

            }

            foreach (AddScale i in AddSca)
            {
                i.Invoke("OnRevial", 0f);
                CancelInvoke();

            }

            foreach (DistanceUp i in DistUp)
            {
                i.Invoke("OnRevial", 0f);
                CancelInvoke();
            }



            if (!Used)
            {
                 Used = true;


            }


            // The diamond count is zeroed, and further down every Diamond's renderer and collider
            // are re-enabled, so all diamonds can be collected again.
            MainLine.DiamondCount = 0;

     

            // Every LineTail object found in the last Update is destroyed and LineBody is set to
            // null, so the trail restarts from the checkpoint.
            for (int i = 0; i < Tails.Length; i++)
            {
                Destroy(Tails[i]);

            }
            MainLine.LineBody = null;

            MainLine.mainObjects.Percentage = RevivalPercentage;
            // MainLine moves to this CheckPoint's own transform, not to Pos, which only places the
            // text.
            MainLine.transform.position = transform.position;//位置
            MainLine.GetComponent<Rigidbody>().isKinematic = false;
            MainLine.mainObjects.Forward = RevivalForward;
            MainLine.transform.eulerAngles = RevivalForward;




            // Over, Is_Stop and start are reset together, and MainLine stays disabled until
            // Restart re-enables it.
            MainLine.Over = false;
            MainLine.Is_Stop = true;
            MainLine.start = false;
            // Seeking to RevivalAudioTime at full volume lines the music up with the restored
            // percentage.
            MainLine.start_audio.time = RevivalAudioTime;

            MainLine.start_audio.volume = 1; 
            // The follower is read from the main camera's parent, and following is switched back
            // on only when that parent has a CameraFollower.
            if (MainLine.mainObjects.MainCamera.transform.parent.GetComponent<CameraFollower>() != null)
            {
                MainLine.mainObjects.MainCamera.transform.parent.GetComponent<CameraFollower>().Following = true;
            }


            for (int i = 0; i < Diamonds.Length; i++)
            {
                Diamonds[i].GetComponent<MeshRenderer>().enabled = true;
                Diamonds[i].GetComponent<SphereCollider>().enabled = true;
            }
            // Revival fog: Mode picks the Unity fog mode in the switch below, and the tweens move
            // colour, density and distances toward the revival look over NeedTime.
            RenderSettings.fog = EnableFog;


            
            // The class's own FogMode enum maps one to one onto UnityEngine.FogMode, which must be
            // fully qualified because the nested enum hides it here.
            switch (Mode)
            {

                case FogMode.Linear:
                    RenderSettings.fogMode = UnityEngine.FogMode.Linear;
                    break;

                case FogMode.Exponential:
                    RenderSettings.fogMode = UnityEngine.FogMode.Exponential;
                    break;

                case FogMode.ExponentialSquared:
                    RenderSettings.fogMode = UnityEngine.FogMode.ExponentialSquared;
                    break;
            }
            // A zero-duration tween applies FogColor at once through DOTween.
            DOTween.To(() => RenderSettings.fogColor, a => RenderSettings.fogColor = a, FogColor, 0).SetEase(Ease);
            DOTween.To(() => RenderSettings.fogStartDistance, a => RenderSettings.fogStartDistance = a, 0, NeedTime).SetEase(Ease);
            DOTween.To(() => RenderSettings.fogEndDistance, a => RenderSettings.fogEndDistance = a, 255, NeedTime).SetEase(Ease);
            DOTween.To(() => RenderSettings.fogDensity, a => RenderSettings.fogDensity = a, FogDensity, NeedTime).SetEase(Ease);

            DOTween.To(() => RenderSettings.fogStartDistance, a => RenderSettings.fogStartDistance = a, 0, 0.5f).SetEase(Ease);
            DOTween.To(() => RenderSettings.fogEndDistance, a => RenderSettings.fogEndDistance = a, 0.01f, 0.5f).SetEase(Ease);

            // A zero-duration tween sets FollowSpeed to 20, and the tween is stored in DoSpe.
            SetCamera.DoSpe = DOTween.To(() => 20, a => SetCamera.FollowSpeed = a, 20, 0).SetEase(Ease);//相机速度进行合理化
            // Disabling MainLine keeps the line still during the fog and camera changes; Restart
            // turns it back on.
            MainLine.enabled = false;


            // Pending invokes on this component, including SetColor, are dropped before SetFog is
            // scheduled. With WaitTime 0.5, SetFog runs 0.5 s after Revival and Restart runs 0.5 s
            // after that, about 1 s in total.
            CancelInvoke();
            Invoke("SetFog", WaitTime);




        }


        [Space]
        [Header("Fog")]
        public bool EnableFog = true;
    
        /// <summary>
        /// Fog end distance that SetFog tweens to, paired with StartValue.
        /// </summary>
        public float EndValue = 80;
        public Color FogColor = Color.white;//雾颜色数值
        /// <summary>
        /// Density for the revival fog; being private, it stays 20 whatever the Inspector shows.
        /// </summary>
        private float FogDensity = 20;
        public enum FogMode //枚举可选择模式
        {
        Linear,//线性
        Exponential,//指数
        ExponentialSquared //平方指数
        }
        /// <summary>
        /// Fog mode applied at revival; SetFog applies RestoreMode later.
        /// </summary>
        public FogMode Mode;
        [Space]
        public FogMode RestoreMode;
        public Ease Ease = Ease.InOutSine;
        /// <summary>
        /// Duration in seconds of the fog tweens in Revival and SetFog.
        /// </summary>
        public float NeedTime = 2;
        /// <summary>
        /// Delay in seconds before SetFog after Revival, and again before Restart after SetFog.
        /// </summary>
        public float WaitTime = 0.5f;



        public Color RestoreFogColor = Color.white;
        public float RestoreFogDensity = 1;
        [Space]
        [Header("Camera")]
        public bool ActivePosition = true;
        /// <summary>
        /// Each Active flag lets SetFog apply the matching camera value; a false flag leaves that
        /// camera value as it is.
        /// </summary>
        public bool ActiveRotation = true;
        public bool ActiveDistance = true;
        public bool ActiveFollowSpeed = true;
        public Vector3 CameraPosition = Vector3.zero;
        public Vector3 CameraRotation = Vector3.zero;
        public float CameraDistance = 25;
        public float CameraFollowSpeed = 1.2f;

        /// <summary>
        /// Second stage of revival, called by name through Invoke from Revival. It sets RestoreMode
        /// and tweens the fog to the restore colour and density and to StartValue and EndValue
        /// distances over NeedTime. It then applies the enabled camera settings at once through
        /// zero-duration tweens stored on the CameraFollower and schedules Restart.
        /// </summary>
        private void SetFog()
        {
            switch (RestoreMode)
            {

                case FogMode.Linear:
                    RenderSettings.fogMode = UnityEngine.FogMode.Linear;
                    break;

                case FogMode.Exponential:
                    RenderSettings.fogMode = UnityEngine.FogMode.Exponential;
                    break;

                case FogMode.ExponentialSquared:
                    RenderSettings.fogMode = UnityEngine.FogMode.ExponentialSquared;
                    break;
            }
            DOTween.To(() => RenderSettings.fogColor, a => RenderSettings.fogColor = a, RestoreFogColor, NeedTime).SetEase(Ease);
            DOTween.To(() => RenderSettings.fogStartDistance, a => RenderSettings.fogStartDistance = a, 0, NeedTime).SetEase(Ease);
            DOTween.To(() => RenderSettings.fogEndDistance, a => RenderSettings.fogEndDistance = a, 0, NeedTime).SetEase(Ease);
            DOTween.To(() => RenderSettings.fogDensity, a => RenderSettings.fogDensity = a, RestoreFogDensity, NeedTime).SetEase(Ease);
            DOTween.To(() => RenderSettings.fogStartDistance, a => RenderSettings.fogStartDistance = a, StartValue, NeedTime).SetEase(Ease);
            DOTween.To(() => RenderSettings.fogEndDistance, a => RenderSettings.fogEndDistance = a, EndValue, NeedTime).SetEase(Ease);
            if (ActivePosition)
                SetCamera.DoPos = DOTween.To(() => SetCamera.AddPosition, a => SetCamera.AddPosition = a, CameraPosition, 0).SetEase(Ease);
            if (ActiveRotation)
                SetCamera.DoRot = DOTween.To(() => SetCamera.Rotate, a => SetCamera.Rotate = a, CameraRotation, 0).SetEase(Ease);
            if (ActiveDistance)
                SetCamera.DoDis = DOTween.To(() => SetCamera.DistanceFromObject, a => SetCamera.DistanceFromObject = a, CameraDistance, 0).SetEase(Ease);
            if (ActiveFollowSpeed)
                SetCamera.DoSpe = DOTween.To(() => SetCamera.FollowSpeed, a => SetCamera.FollowSpeed = a, CameraFollowSpeed, 0).SetEase(Ease);
            CancelInvoke();
            Invoke("Restart", WaitTime);




        }
        /// <summary>
        /// Final stage, invoked WaitTime after SetFog; re-enabling MainLine lets the line move
        /// again from the checkpoint.
        /// </summary>
        public void Restart()
        {
            MainLine.enabled = true;
            CancelInvoke(RevivalEvents.ToString());
            CancelInvoke(TriggerEvents.ToString());




        }
    }
}
