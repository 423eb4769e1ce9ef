using UnityEngine;

public class AnimationRandomizer : MonoBehaviour
{
    private Animator anim;
    [SerializeField]
    private int maxLoops = 12;
    private int loopCount = 0;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Called at the end of each loop; the chance of triggering a random variant grows as loopCount
    /// rises, and is certain once it exceeds maxLoops.
    /// </summary>
    private void LoopCompleted()
    {
        loopCount++;
        int loopsTillRandom = UnityEngine.Random.Range(0, maxLoops + 1);

        if (loopCount > loopsTillRandom)
        {
            loopCount = 0;
            anim.SetTrigger("random");
        }
    }
}
