using UnityEngine;

/// <summary>
/// Comic viewer that shows one panel at a time and pushes the other panels back in depth.
/// </summary>
public class Comic : MonoBehaviour
{

    public int current = 0;

    public tk2dSprite[] Panels;

    void OnEnable()
    {
        for (int i = 0; i < Panels.Length; i++)
        {
            // All panels are returned to the same starting local position, so each time the object
            // is enabled the depth offsets start from scratch.
            Panels[i].transform.localPosition = new Vector3(-427.6729f * 0.01f, -750.30145f, -70.55643f);
        }

        // Setting current to -1 makes sure the guard in UpdatePanel lets the first panel through.
        current = -1;
        UpdatePanel(0);
    }

    
    void Update()
    {
    
    }

    public void SelectP1()
    { 
        UpdatePanel(0);
    }
    
    public void SelectP2()
    {
        UpdatePanel(1);
    }
    
    public void SelectP3()
    {
        UpdatePanel(2);
    }
    
    public void SelectP4()
    {
        UpdatePanel(3);
    }

    public void SelectP5()
    {
        UpdatePanel(4);
    }

    public void SelectP6()
    {
        UpdatePanel(5);
    }
    
    void UpdatePanel(int p)
    {
        if (p == current)
        {
            return;
        }

        current = p;

        Panels[p].animation.Play();
        Vector3 front = Panels[p].transform.localPosition;
        front.z = -70.55643f;
        Panels[p].transform.localPosition = front;

        // The chosen panel goes back to the starting depth and each switch moves every other panel
        // 5 units further along z, so the chosen panel ends up in front; the offsets keep adding up
        // until OnEnable runs again.
        for(int i=0; i <Panels.Length; i++)
        {
            if (i != p)
            {
                Vector3 pos = Panels[i].transform.localPosition;
                pos.z += 5.0f;
                Panels[i].transform.localPosition = pos;
            }
        }
    }
}
