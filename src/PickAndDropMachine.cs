/*
 * Runs the pick-up and put-down sequence for a machine model. Picking up saves each material's
 * color, render queue and shader, fades the model white and then transparent, and releases trail
 * particles; putting down moves the machine and releases particles from near the pick-up button.
 * Each particle arrival advances one shared progress count, which drives the UI brightness and,
 * when putting down, the model's alpha. When the last particle arrives, a completion coroutine
 * either re-enables the buttons or restores the saved materials. Init must run first, and a
 * put-down relies on the queues that the last pick-up filled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PickAndDropMachine : MonoBehaviour
{
    /// <summary>
    /// Parent of the skinned parts; every material pass walks its children in the same order, and
    /// the saved queues depend on that order.
    /// </summary>
    Transform groupTrans;

    /// <summary>
    /// Filled per material, in visiting order, during pick-up and read back in that same order on
    /// put-down, so the children and their material counts must not change in between.
    /// </summary>
    Queue<Color> originMainColors = new Queue<Color>();
    Queue<Color> originRimColors = new Queue<Color>();
    Queue<int> originRenderQueue = new Queue<int>();
    Queue<Shader> originShaders = new Queue<Shader>();

    /// <summary>
    /// Skins that had at least one rim-shader material; after the white fade, all their materials
    /// are set to the toon shader with no outline.
    /// </summary>
    HashSet<Transform> glasses = new HashSet<Transform>();

    List<ParticleMovement> particles = new List<ParticleMovement>();
    float spawnWaitTime = 0.2f;
    /// <summary>
    /// Counts arrivals since the last ResetParticles; divided by the particle count, it gives the
    /// progress fraction.
    /// </summary>
    int particleProgress;
    bool isPickingUp;

    public void Init(Transform groupTrans, bool isPickingUp)
    {
        this.groupTrans = groupTrans;
        InitParticles();
        ResetParticles(isPickingUp);
    }

    void InitParticles()
    {
        // Fifteen trail effects are made once and reused for every pick-up and put-down.
        for (int i = 0; i < 15; i++)
        {
            GameObject effect = Instantiate(Resources.Load(ResourcePathInfo.EFFECT_PREFAB_PATH + "Effects_Trail_01")) as GameObject;
            particles.Add(effect.AddComponent<ParticleMovement>());
            particles[i].OnParticleArrive += ParticleArrvie;
        }
    }

    void ParticleArrvie()
    {
        // With 15 particles, the sixth arrival during put-down sets UI brightness and alpha to 1 -
        // 6/15 = 0.6 and machine alpha to 0.4; during pick-up the UI value is 0.4.
        particleProgress++;
        if (isPickingUp)
        {
            MainUI.Instance.ShowBrightnessAndAlpha((float)particleProgress / particles.Count);
        }
        else
        {
            MainUI.Instance.ShowBrightnessAndAlpha(1 - (float)particleProgress / particles.Count);
            ShowMachineAlpha((float)particleProgress / particles.Count);
        }

        // Equality fires the completion once per reset, on the last arrival.
        if (particleProgress == particles.Count)
        {
            if (isPickingUp)
            {
                StartCoroutine(PickUpComplete());
            }
            else
            {
                StartCoroutine(PutDownComplete());
            }            
        }
    }

    void OnDestroy()
    {
        // Buttons are turned on again here as well, because PickUpMachine turns them off and a
        // machine destroyed mid-sequence would never reach a completion step.
        MainUI.Instance.SetButtonTouchable(true);
        // Its trail particles go with it, so none arrives at a machine that is gone.
        foreach (ParticleMovement particle in particles)
            if (particle != null)
                Destroy(particle.gameObject);
    }

    IEnumerator PickUpComplete()
    {
        yield return new WaitForSeconds(0.3f);
        float totalTime = 0.5f;
        float elapsedTime = 0f;
        while (elapsedTime < totalTime)
        {
            elapsedTime += Time.deltaTime;
            // Brightness falls linearly from 1 to 0 over half a second; Max stops it going
            // negative when the last frame overshoots.
            float value = Mathf.Max(0, 1 - elapsedTime / totalTime);
            MainUI.Instance.ShowBrightness(value);
            yield return null;
        }

        MainUI.Instance.SetButtonTouchable(true);

        // Only the default game mode enables arranging after a pick-up.
        if (PersistentMode.instance.gameMode == GameMode.Default)
            GameManager.instance.EnableArrangeMachine();
    }

    IEnumerator PutDownComplete()
    {
        yield return new WaitForSeconds(0.3f);
        float totalTime = 0.5f;
        float elapsedTime = 0f;

        // Shows again the renderers that pick-up hid, skipping the child at index 0, as pick-up
        // does.
        for (int i = 1; i < transform.childCount; i++)
        {
            Renderer[] renderers = MachineManager.ActiveInstance.transform.GetChild(i).GetComponentsInChildren<Renderer>();
            for(int j = 0; j < renderers.Length; j++)
            {
                renderers[j].enabled = true;
            }
        }

        for (int i = 0; i < groupTrans.childCount; i++)
        {
            var skin = groupTrans.GetChild(i).GetComponent<SkinnedMeshRenderer>();
            var mats = skin.materials;

            for (int j = 0; j < mats.Length; j++)
            {
                // Only a material that had the rim shader gave a rim color, though its skin may
                // hold others.
                if (originShaders.Dequeue().name == "zendenix/Reflective/Specular_Color/alpha_rim")
                {
                    // Puts back the rim shader, which pick-up had replaced with the toon shader.
                    mats[j].shader = Shader.Find("zendenix/Reflective/Specular_Color/alpha_rim");
                    mats[j].DOColor(originRimColors.Dequeue(), "_RimColor", totalTime);
                }
                else
                {
                    // Other materials lose the additive white tint that pick-up raised to 1.
                    mats[j].DOFloat(0f, "_Additive", totalTime);
                }
                // One entry per material is dequeued in the order PickUpMachineE enqueued them, so
                // each material gets back its own saved values.
                mats[j].DOColor(originMainColors.Dequeue(), "_Color", totalTime);
                mats[j].renderQueue = originRenderQueue.Dequeue();
            }
        }
        // The queues are emptied so the next pick-up starts saving from scratch.
        ClearQueue();
        // Waits for the 0.5 s tweens to finish before switching back to pick-up mode.
        yield return new WaitForSeconds(totalTime);
        MainUI.Instance.ChangeToPickUpButton();
        isPickingUp = true;
        // Readies the particles for the next pick-up.
        ResetParticles(isPickingUp);
        GameManager.instance.IsGameStart = true;
    }

    void ClearQueue()
    {
        originMainColors.Clear();
        originRenderQueue.Clear();
        originRimColors.Clear();
        originShaders.Clear();
    }

    void ResetParticles(bool isPickingUp)
    {
        this.isPickingUp = isPickingUp;
        particleProgress = 0;
        for (int i = 0; i < particles.Count; i++)
        {
            particles[i].Init(isPickingUp);
            // Particles stay inactive until SpawnParticlesE places and enables them one at a time.
            particles[i].gameObject.SetActive(false);
        }
    }

    void SpawnParticles()
    {
        StartCoroutine(SpawnParticlesE());
    }

    IEnumerator SpawnParticlesE()
    {
        // During put-down, UI brightness first rises from 0 to 1 over half a second; the arrivals
        // then lower it step by step.
        if (!isPickingUp)
        {
            float totalTime = 0.5f;
            float elapsedTime = 0f;
            while (elapsedTime < totalTime)
            {
                elapsedTime += Time.deltaTime;
                MainUI.Instance.ShowBrightness(elapsedTime / totalTime);
                yield return null;
            }
        }
        for (int i = 0; i < particles.Count; i++)
        {
            if (isPickingUp)
            {
                // Picking up scatters particles in a 1 by 1 area around the machine, up to one
                // unit above it.
                particles[i].transform.position = transform.position + new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(0f, 1f), Random.Range(-0.5f, 0.5f));
            }
            else
            {
                // Putting down starts them up to 50 pixels off the pick-up button on each axis,
                // three units in front of the main camera.
                particles[i].transform.position = Camera.main.ScreenToWorldPoint(new Vector3(MainUI.Instance.GetPickUpButtonScreenPos().x + Random.Range(-50, 50), 
                                                                                            MainUI.Instance.GetPickUpButtonScreenPos().y + Random.Range(-50, 50), 
                                                                                            3f));
            }
            particles[i].gameObject.SetActive(true);
            // One particle appears every 0.2 s, so the 15th appears 2.8 s after the first.
            yield return new WaitForSeconds(spawnWaitTime);
        }        
    }

    public void PickUpMachine()
    {
        MainUI.Instance.SetButtonTouchable(false);
        StartCoroutine(PickUpMachineE());
    }

    public void PutDownMachine(Vector3 targetPos)
    {
        MainUI.Instance.HideTips();
        ResetParticles(false);
        SpawnParticles();
        // The machine moves at once; the particle arrivals then fade it in at the new spot.
        transform.position = targetPos;
    }

    void ShowOriginAppearance()
    {
        for (int i = 1; i < transform.childCount; i++)
        {
            Renderer[] renderers = MachineManager.ActiveInstance.transform.GetChild(i).GetComponentsInChildren<Renderer>();
            for (int j = 0; j < renderers.Length; j++)
            {
                renderers[j].enabled = true;
            }
        }        

        for (int i = 0; i < groupTrans.childCount; i++)
        {
            var skin = groupTrans.GetChild(i).GetComponent<SkinnedMeshRenderer>();
            var mats = skin.materials;

            for (int j = 0; j < mats.Length; j++)
            {
                if (originShaders.Dequeue().name == "zendenix/Reflective/Specular_Color/alpha_rim")
                {
                    mats[j].shader = Shader.Find("zendenix/Reflective/Specular_Color/alpha_rim");
                    mats[j].SetColor("_RimColor", originRimColors.Dequeue());
                }
                else
                {
                    mats[j].SetFloat("_Additive", 0);
                }
                mats[j].SetColor("_Color", originMainColors.Dequeue());
                mats[j].renderQueue = originRenderQueue.Dequeue();
            }
        }
    }

    void ShowMachineAlpha(float factor)
    {
        for (int i = 0; i < groupTrans.childCount; i++)
        {
            var skin = groupTrans.GetChild(i).GetComponent<SkinnedMeshRenderer>();
            var mats = skin.materials;

            for (int j = 0; j < mats.Length; j++)
            {
                mats[j].renderQueue = 3003;
                mats[j].SetColor("_Color", new Color(1, 1, 1, factor));
            }
        }
    }

    IEnumerator PickUpMachineE()
    {
        // Gameplay stops for the whole pick-up and resumes only at the end of the next put-down.
        GameManager.instance.IsGameStart = false;

        float waitTime = 1.5f;
        for (int i = 0; i < groupTrans.childCount; i++)
        {
            var skin = groupTrans.GetChild(i).GetComponent<SkinnedMeshRenderer>();
            var mats = skin.materials;

            for (int j = 0; j < mats.Length; j++)
            {
                originMainColors.Enqueue(mats[j].GetColor("_Color"));
                originRenderQueue.Enqueue(mats[j].renderQueue);
                originShaders.Enqueue(mats[j].shader);

                // Rim-shader materials also save their rim color and switch to the toon shader
                // with no outline.
                if (mats[j].shader.name == "zendenix/Reflective/Specular_Color/alpha_rim")
                {                    
                    originRimColors.Enqueue(mats[j].GetColor("_RimColor"));
                    glasses.Add(skin.transform);
                    mats[j].shader = Shader.Find("Toon/Basic");
                    mats[j].SetFloat("_Outline", 0);
                }
                mats[j].renderQueue = 3003;
                // Over 1.5 s, every material tweens to opaque white with full additive strength.
                mats[j].DOColor(new Color(1, 1, 1, 1), waitTime);
                mats[j].DOFloat(1f, "_Additive", waitTime);
            }
        }

        // Waits 2 s: the 1.5 s fade plus half a second.
        yield return new WaitForSeconds(waitTime + 0.5f);
        foreach(Transform g in glasses)
        {
            var glass = g.GetComponent<SkinnedMeshRenderer>();
            var glassMats = glass.materials;

            for (int i = 0; i < glassMats.Length; i++)
            {
                glassMats[i].shader = Shader.Find("Toon/Basic");
                glassMats[i].SetFloat("_Outline", 0);
            }
        }

        // Hides every renderer under the active machine's children from index 1 on.
        for (int i = 1; i < MachineManager.ActiveInstance.transform.childCount; i++)
        {
            Renderer[] renderers = MachineManager.ActiveInstance.transform.GetChild(i).GetComponentsInChildren<Renderer>();
            for (int j = 0; j < renderers.Length; j++)
            {
                renderers[j].enabled = false;
            }
        }        

        for (int i = 0; i < groupTrans.childCount; i++)
        {
            var skin = groupTrans.GetChild(i).GetComponent<SkinnedMeshRenderer>();
            var mats = skin.materials;

            for (int j = 0; j < mats.Length; j++)
            {
                mats[j].renderQueue = 3003;
                // The model then fades to fully transparent white in 0.3 s, with its rim color set
                // to black.
                mats[j].DOColor(new Color(1, 1, 1, 0), waitTime / 5f);
                mats[j].SetColor("_RimColor", new Color(0, 0, 0, 1));
            }
        }

        // Particles start 0.8 s later, once the fade-out is done.
        yield return new WaitForSeconds(waitTime / 5f + 0.5f);
        SpawnParticles();
    }    
}
