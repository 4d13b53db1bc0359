/*
 * Shows one child ship at a time. Child 0 starts visible and the index starts at 0; next and prev
 * move the index with wraparound, and changeEnables activates only the child at that index.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipViewerShipHolderScript : MonoBehaviour
{
    List<GameObject> children;
    int current_index;
    // Start is called before the first frame update
    void Start()
    {
        for(int i = 1; i<this.transform.childCount;i++)
        {
            this.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    public void next()
    {
        current_index++;
        // Wraps past the last child: with 3 children, index 2 becomes 3 % 3 = 0.
        current_index %= this.transform.childCount;
        changeEnables();
    }

    public void prev()
    {
        current_index--;
        // Stepping back from 0 wraps to the last child.
        if(current_index<0)
        {
            current_index = this.transform.childCount - 1;
        }
        changeEnables();
    }


    void changeEnables()
    {
        for(int i = 0; i<this.transform.childCount;i++)
        {
            GameObject child = this.transform.GetChild(i).gameObject;
            if (i == current_index)
            {
                
                    child.SetActive(true);
            }
            else
            {
                child.SetActive(false);
            }
        }
    }

    public ShipViewerDescirption getCurrentShipDescription()
    {
        return this.transform.GetChild(current_index).gameObject.GetComponent<ShipViewerDescirption>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
