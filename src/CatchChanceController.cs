/*
 * Decides for each catch attempt whether the catch succeeds. A base roll succeeds with probability
 * CatchChance, and a second roll may then flip that result. The flip depends on step, the current
 * run of consecutive successes, measured against the threshold length, and on pool, a running
 * balance of flips.
 */
using UnityEngine;

public class CatchChanceController
{
    private readonly AbstractCatchManager ownerCatchManager;

    private bool canCatch;
    private float catchChance;

    private int step = 0;
    private int pool = 0;
    private int length = 0;

    public bool CanCatch
    {
        get { return canCatch; }
        private set { canCatch = value; }
    }
    public float CatchChance
    {
        get => catchChance;
        private set
        {
            catchChance = value;
            // length is how long a success run may grow before successes can be vetoed:
            // CatchChance 0.75 gives 1/0.25 - 2 = 2, CatchChance 0.5 gives 0, and any lower chance
            // is clamped to 0.
            length = Mathf.Max(0, Mathf.CeilToInt(1 / (1 - catchChance) - 2));
        }
    }

    public CatchChanceController(AbstractCatchManager ownerCatchManager, float catchChance)
    {
        this.ownerCatchManager = ownerCatchManager;
        CatchChance = catchChance;
    }

    public CatchChanceController(float catchChance)
    {
        CatchChance = catchChance;
    }

    public void DoRandom()
    {
        if (TaskState.Instance.canDirectCatch)
        {
            CanCatch = true;
            return;
        }
        // The lower clamp of both flip probabilities is a third of this, so a flip always keeps
        // some chance.
        float minChance = Mathf.Min(CatchChance, 1 - CatchChance);

        if (Random.Range(0f, 1f) > 1 - CatchChance)
        {
            if (step > length)
            {
                // Veto roll on a run longer than length: with CatchChance 0.75, pool 0 and step 3,
                // the product is 0, so the probability is clamped up to 0.25 * 0.33 = 0.0825.
                if (Random.Range(0f, 1f) < Mathf.Clamp(pool * CatchChance * Mathf.CeilToInt((step - length) * 0.5f), minChance * 0.33f, 1f))
                {
                    CanCatch = false;
                    pool -= 1;
                    step = 0;
                }
                else
                {
                    CanCatch = true;
                    step += 1;
                }
            }
            else
            {
                CanCatch = true;
                step += 1;
            }
        }
        else
        {
            if (step <= length)
            {
                // Rescue roll for a failure within a short run; it grows when pool is negative,
                // and each rescue raises pool, which makes later vetoes likelier.
                if (Random.Range(0f, 1f) < Mathf.Clamp(-pool * (1 - CatchChance) * Mathf.CeilToInt((step + 1) * 0.5f), minChance * 0.33f, 1f))
                {
                    CanCatch = true;
                    pool += 1;
                    step += 1;
                }
                else
                {
                    CanCatch = false;
                    step = 0;
                }
            }
            else
            {
                CanCatch = false;
                step = 0;
            }
        }
    }
}
