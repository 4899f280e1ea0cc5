using UnityEngine;
using DG.Tweening;
public class person : MonoBehaviour
{

    [Range(0f, 1.0f)]
    public float RandomEnd = 1;
    [Range(0f, 1.0f)]
    public float RandomStart;
    public float Speed = 0.5f;
    public Ease StartEase = Ease.OutQuad;
    public Ease EndEase = Ease.InQuad;
    [HideInInspector]
    public float WaitTime;
    private bool On_Start;
    // Start is called before the first frame update
    void Start()
    {
        //Start随机等待一段时间再开始
        WaitTime = Random.Range(RandomStart, RandomEnd);

        Invoke("SetStart", WaitTime);
    }

    public void SetStart()
    {
        //随机的结束挪动，准备进入循环挪动

        Invoke("Up", Speed);
    }

    public void Up()
    {
        // Tween length equals the delay before Down, so each move ends as the next one starts;
        // DOComplete ends one that has not, so the next takes its target from the end.
        transform.DOComplete();
        transform.DOMoveY(transform.position.y + 1, Speed).SetEase(StartEase);
        // Cancelling a pending Down keeps only one Up/Down chain scheduled.
        CancelInvoke("Down");
        Invoke("Down", Speed);

    }
    public void Down()
    {
        transform.DOComplete();
        transform.DOMoveY(transform.position.y - 1, Speed).SetEase(EndEase);
        CancelInvoke("Up");
        Invoke("Up", Speed);

    }
}
