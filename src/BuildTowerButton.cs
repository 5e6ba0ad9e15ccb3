/*
 * Pops the button in by scaling it from zero to full size over 0.15 seconds whenever it is enabled
 * or its menu is reset. The first click sends FalseFunction to Target, passing this button as the
 * argument, and clears the other buttons. Later clicks send TrueFunction.
 */
using UnityEngine;

public class BuildTowerButton : MonoBehaviour {

    public bool On = false;

    public GameObject Target;
    public string FalseFunction;
    public string TrueFunction;

    public TweenScale tweenscale;

    public UISprite Tick;
    public UISprite Icon;
    public string IconSprite;

    void OnEnable()
    {
        On = false;
        Tick.gameObject.SetActive(false);
        Debug.Log("Enable it!!");
        tweenscale.transform.localScale = Vector3.zero;
        tweenscale.from = Vector3.zero;
        TweenScale.Begin(tweenscale.gameObject, 0.15f, Vector3.one);

    }

    void Update()
    {
    }


    public void ResetItMenu()
    {
        On = false;
        Debug.Log("ResetItMenu " + IconSprite);

        tweenscale.transform.localScale = Vector3.zero;
        tweenscale.from = Vector3.zero;
        TweenScale.Begin(tweenscale.gameObject, 0.15f, Vector3.one);
    }

    public void ResetTowers()
    {
        On = false;
    }

    private void OnClick()
    {
        if (!On)
        {
            Target.SendMessage(FalseFunction, gameObject, SendMessageOptions.DontRequireReceiver);
            // The broadcast reaches every button under the same parent, this one included, and
            // clears their On flags, so On must be set only after it.
            transform.parent.gameObject.BroadcastMessage("ResetTowers");
            On = true;
        }
        else
        {
            Target.SendMessage(TrueFunction, gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}
