/*
 * Drives a test scene for the shelf. On start it fills the shelf singleton with five fixed items
 * plus 124 randomly chosen prefabs, then each frame turns left-button drags into horizontal
 * scrolling of the models and capsules. A release that moved more than a tenth of the screen width
 * turns the page; a shorter one calls backPage and raycasts for a doll, which zooms the camera in
 * with DOTween tweens. While focused, dragging is ignored and the next release tweens the camera
 * back to the position saved in Start.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ShelfTest : MonoBehaviour
{
    public GameObject prefab1;

    private bool bMove;
    private float offset;
    private float startX;

    public GameObject[] prefabs;

    private bool focused;

    private Vector3 cameraDefaultPos;

    // Start is called before the first frame update
    void Start()
    {
        UIManager.Instance.init();
        List<ShelfItem> dolls = new List<ShelfItem>()
        {
            new ShelfItem("aa", prefab1, 0, 0,0),
            new ShelfItem("22", prefab1, 0, 0,1),
            new ShelfItem("33", prefab1, 0, 0,2),
            new ShelfItem("44", prefab1, 0, 1,0),
            new ShelfItem("55", prefab1, 0, 1,1),
        };
        
        // init receives the fixed layout before load, and addItem runs only after both; addItem is
        // given no page or slot, so the shelf decides where those items go.
        Shelf.Instance.init(dolls);
        Shelf.Instance.load();
        for(int i=0;i<  124; i++)
        {
            // Random.Range with int arguments excludes the upper bound, so index stays inside
            // prefabs.
            int index = Random.Range(0,prefabs.Length);
            Shelf.Instance.addItem("66",prefabs[index]);
        }
        bMove = false;
        focused = false;
        // Saved after setup so the unfocus tween in Update can return the camera here.
        cameraDefaultPos = Camera.main.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (!focused)
        {
            if (Input.GetMouseButtonDown(0))
            {
                bMove = true;
                startX = Input.mousePosition.x;
                // offset is the models' x minus the cursor's world x, added back while dragging,
                // so the models keep the grab point instead of jumping to the cursor.
                offset = Shelf.Instance.models.transform.position.x - Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                bMove = false;
                float endX = Input.mousePosition.x;
                float deltaX = endX - startX;

                // Example: on a screen 1080 pixels wide the threshold is 108 (integer division),
                // so a 200-pixel rightward release calls prePage and a 50-pixel one falls through
                // to backPage.
                if (Mathf.Abs(deltaX) > Screen.width/10)
                {
                    if (deltaX > 0)
                    {
                        Shelf.Instance.prePage();
                    }
                    else
                    {
                        Shelf.Instance.nextPage();
                    }
                }
                else
                {
                    Shelf.Instance.backPage();
                    //点击娃娃动画
                    checkDollSelection();
                }
            }

            // Right click adds one more item at runtime.
            if (Input.GetMouseButtonDown(1))
            {
                Shelf.Instance.addItem("66", prefab1);
            }

            if (bMove)
            {
                Vector3 pos = Shelf.Instance.models.transform.position;
                pos.x = Camera.main.ScreenToWorldPoint(Input.mousePosition).x + offset;
                Shelf.Instance.models.transform.position = pos;
                // The capsules follow the same x so they stay lined up with the models, one unit
                // nearer the camera.
                Vector3 capsulesPos = Shelf.Instance.capsules.transform.position;
                capsulesPos.x = pos.x;
                Shelf.Instance.capsules.transform.position = capsulesPos;
            }
        }
        else
        {
            if (Input.GetMouseButtonUp(0))
            {
                //点击娃娃动画 上拉
                focused = false;
                // Restores orthographic size 1.25; both tweens last one second with linear ease,
                // mirroring the zoom-in.
                Camera.main.DOOrthoSize(1.25f, 1).SetEase(Ease.Linear);
                Camera.main.transform.DOMove(cameraDefaultPos, 1).SetEase(Ease.Linear);

            }
        }
        
    }

    private void checkDollSelection()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        // Only objects whose name starts with WWJ_ count as dolls; a miss or any other hit leaves
        // focused false.
        if (Physics.Raycast(ray, out hit) && hit.transform.name.StartsWith("WWJ_"))
        {
            focused = true;
            Camera.main.DOOrthoSize(0.4f, 1).SetEase(Ease.Linear);
            // Backing 15 units along the camera's forward keeps the view direction and centres the
            // doll in the frame.
            Vector3 target = hit.transform.position - Camera.main.transform.forward * 15;
            Camera.main.transform.DOMove(target, 1).SetEase(Ease.Linear);
        }
        
    }
}
