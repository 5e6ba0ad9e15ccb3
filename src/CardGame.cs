/*
 * Runs a three-card pick. Cards are dealt from the deck position with random faces, the player
 * clicks one, and after a delay that face's reward is added to GlobalGameData and the current slot
 * is saved. Deal is a coroutine that sets DealRunning, and only GetBonus clears it, so neither
 * StartDeal nor ReDeal can begin a new deal while a pick is unresolved. Card colliders gate
 * clicks: Deal enables them once all three cards have landed, and any click disables all three.
 * ReDeal spends 50 skulls on a fresh deal once a pick has been paid out.
 */
using UnityEngine;
using System.Collections;

public class CardGame : MonoBehaviour
{
    public GameObject Deck;
    public GameObject Card1Root;
    public GameObject Card2Root;
    public GameObject Card3Root;
    public UISprite Card1Face;
    public UISprite Card2Face;
    public UISprite Card3Face;
    public UISprite Card1Back;
    public UISprite Card2Back;
    public UISprite Card3Back;
    public GameObject ReDealButton;
    public UISprite ContinueSprite;
    public UISprite RedealSprite;
    
    /// <summary>
    /// The index into this array is both the sprite name and the reward code that GetBonus reads,
    /// so reordering it changes rewards. Indices 4, 7, 8 and 9 show the same face, which gives that
    /// face 4-in-10 odds on each card.
    /// </summary>
    private string[] Faces = { "card_airstrike",
                               "card_catnip",
                               "card_hearts",
                               "card_kamikaze",
                               "card_old hag",
                               "card_skulls",
                               "card_skulls gold",
                               "card_old hag",
                               "card_old hag",
                               "card_old hag"
                             };

    private int card1Index;
    private int card2Index;
    private int card3Index;
    
    /// <summary>
    /// -1 means no card is chosen, and GetBonus sets it back to -1 after each payout.
    /// </summary>
    private int SelectCardIndex = -1;

    /// <summary>
    /// True from the start of Deal until GetBonus pays out the picked card.
    /// </summary>
    private bool DealRunning;

    void Start()
    {
        ContinueSprite.color = Color.grey;
        RedealSprite.color = Color.grey;

        // The first deal waits 0.1 s and goes through StartDeal, which does nothing if a deal is
        // already running.
        Invoke("StartDeal", 0.1f);

        if (GlobalGameData.instance.Skulls < 50)
        {
            //not enough skulls, remove reDeal button
            ReDealButton.active = false;
        }
    }

    
    void Update()
    {
    
    }

    void StartDeal()
    {
        if (!DealRunning)
        {
            StartCoroutine("Deal");
        }
    }
    
    IEnumerator Deal()
    {
        DealRunning = true;
        
        ContinueSprite.color = Color.grey;
        RedealSprite.color = Color.grey;
        
        // Random.Range with ints excludes the upper bound, so each index is 0 to 9. Each card is
        // drawn independently, so two or three cards can share a face.
        card1Index = Random.Range(0, Faces.Length);
        card2Index = Random.Range(0, Faces.Length);
        card3Index = Random.Range(0, Faces.Length);
        
        Card1Face.spriteName = Faces[card1Index];
        Card2Face.spriteName = Faces[card2Index];
        Card3Face.spriteName = Faces[card3Index];

        // Sets each card's face and back animations back to their start before the card is dealt
        // again.
        Card1Face.animation.Rewind();
        Card1Back.animation.Rewind();

        Card2Face.animation.Rewind();
        Card2Back.animation.Rewind();

        Card3Face.animation.Rewind();
        Card3Back.animation.Rewind();

        // Colliders stay off while the cards move, so no card can be clicked mid-deal.
        Card1Root.collider.enabled = false;
        Card2Root.collider.enabled = false;
        Card3Root.collider.enabled = false;
        
        // Every card starts stacked on the deck at 0.6 scale and grows to full scale as it moves
        // out.
        Card1Root.transform.position = Deck.transform.position;
        Card1Root.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);

        Card2Root.transform.position = Deck.transform.position;
        Card2Root.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);

        Card3Root.transform.position = Deck.transform.position;
        Card3Root.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        
        // Cards leave 0.25 s apart and each tween lasts 0.5 s, so card 1 lands at 0.75 s, card 2
        // at 1.0 s and card 3 at 1.25 s after the deal starts.
        yield return new WaitForSeconds(0.25f);
        
        MasterAudio.PlaySound("Deal_Cards", 0.5f, 1f);
        
        // Local x positions of -232, 0 and 232 spread the three cards evenly around the parent's
        // origin.
        iTween.MoveTo(Card1Root, iTween.Hash("islocal", true, "position", new Vector3(-232f, 0f, 0f), "easeType", "easeInOutQuad", "time", 0.5f));
        iTween.ScaleTo(Card1Root, iTween.Hash("islocal", true, "scale", Vector3.one, "time", 0.5f));
        
        yield return new WaitForSeconds(0.25f);

        MasterAudio.PlaySound("Deal_Cards", 0.5f, 1f);

        iTween.MoveTo(Card2Root, iTween.Hash("islocal", true, "position", new Vector3(0f, 0f, 0f), "easeType", "easeInOutQuad", "time", 0.5f));
        iTween.ScaleTo(Card2Root, iTween.Hash("islocal", true, "scale", Vector3.one, "time", 0.5f));

        yield return new WaitForSeconds(0.25f);
        
        MasterAudio.PlaySound("Deal_Cards", 0.5f, 1f);

        iTween.MoveTo(Card3Root, iTween.Hash("islocal", true, "position", new Vector3(232f, 0f, 0f), "easeType", "easeInOutQuad", "time", 0.5f));
        iTween.ScaleTo(Card3Root, iTween.Hash("islocal", true, "scale", Vector3.one, "time", 0.5f));

        yield return new WaitForSeconds(0.5f);

        // Reached 1.25 s into the deal, which is when the third card's tween ends.
        Card1Root.collider.enabled = true;
        Card2Root.collider.enabled = true;
        Card3Root.collider.enabled = true;

        yield return new WaitForSeconds(1.5f); 
    }

    public void ReDeal()
    {
        // The balance is checked on each press, as the button stays shown once Start has kept it.
        if (!DealRunning && GlobalGameData.instance.Skulls >= 50)
        {
            // The cost is taken before the deal begins, and the slot is saved only later, in
            // GetBonus.
            GlobalGameData.instance.Skulls -= 50;

            // StartCoroutine runs Deal up to its first wait immediately, so Deal has already set
            // DealRunning and picked faces before the lines below run.
            StartCoroutine("Deal"); 
            
            // Face and back sprites are set to this scale here, and Deal does not change it.
            Card1Back.transform.localScale = new Vector3(0.6597059f, 0.6597059f, 0.6597059f);
            Card2Back.transform.localScale = new Vector3(0.6597059f, 0.6597059f, 0.6597059f);
            Card3Back.transform.localScale = new Vector3(0.6597059f, 0.6597059f, 0.6597059f);
            Card1Face.transform.localScale = new Vector3(0.6597059f, 0.6597059f, 0.6597059f);
            Card2Face.transform.localScale = new Vector3(0.6597059f, 0.6597059f, 0.6597059f);
            Card3Face.transform.localScale = new Vector3(0.6597059f, 0.6597059f, 0.6597059f);
            
            // These draws replace the indices and sprite names Deal just set, so the cards show,
            // and pay out, these values.
            card1Index = Random.Range(0, Faces.Length);
            card2Index = Random.Range(0, Faces.Length);
            card3Index = Random.Range(0, Faces.Length);
            
            Card1Face.spriteName = Faces[card1Index];
            Card2Face.spriteName = Faces[card2Index];
            Card3Face.spriteName = Faces[card3Index];
        }
    }

    /// <summary>
    /// Invoked 1.1 s after a card click. It turns the continue and redeal sprites white, ends the
    /// deal, and pays the reward for SelectCardIndex.
    /// </summary>
    void GetBonus()
    {
        ContinueSprite.color = Color.white;
        RedealSprite.color = Color.white;
  
        // Clearing DealRunning here is what allows ReDeal or StartDeal to start another deal.
        DealRunning = false;
        
        // Cases follow Faces indices, and indices 4, 7, 8 and 9 reach the default case. For
        // example, a picked card with index 6 adds 50 skulls, which is exactly one ReDeal.
        switch (SelectCardIndex)
        {
            case 0: //airstrike
                Debug.Log("SpecialAirStrikeFree");
                GlobalGameData.instance.SpecialAirStrikeFree++;
                MasterAudio.PlaySound("Good_Card");
                break;
        
            case 1: //catnip
                Debug.Log("SpecialCatnipFree");
                GlobalGameData.instance.SpecialCatnipFree++;
                MasterAudio.PlaySound("Good_Card");
                break;
        
            case 2: //hearts
                Debug.Log("SpecialHeartFree");
                GlobalGameData.instance.SpecialHeartFree++;
                MasterAudio.PlaySound("Good_Card");
                break;
        
            case 3: //kamikaze
                Debug.Log("SpecialKamakaziFree");
                GlobalGameData.instance.SpecialKamakaziFree++;
                MasterAudio.PlaySound("Good_Card");
                break;
        
            case 5: //skull 1
                GlobalGameData.instance.Skulls += 10;
                MasterAudio.PlaySound("Good_Card");
                break;
        
            case 6: //skull 2
                GlobalGameData.instance.Skulls += 50;
                MasterAudio.PlaySound("Good_Card");
                break;
        
            default: //old hag
                MasterAudio.PlaySound("Bad_Card");
                break;
        }
        
        SelectCardIndex = -1;
        
        // The reward is saved right away through the slot at CurrentSlot.
        GlobalGameData.instance.Slots[GlobalGameData.instance.CurrentSlot].Save();
    }

    /// <summary>
    /// All three colliders go off together, so only one card can be picked per deal. They stay off
    /// until the next Deal enables them.
    /// </summary>
    public void ClickCard1()
    {
        MasterAudio.PlaySound("Choose_Card");
        
        Card1Root.collider.enabled = false;
        Card2Root.collider.enabled = false;
        Card3Root.collider.enabled = false;
        
        // The card's Faces index becomes the reward code that GetBonus reads after the 1.1 s
        // delay.
        SelectCardIndex = card1Index;
        
        Invoke("GetBonus", 1.1f);
    }
    
    public void ClickCard2()
    {
        MasterAudio.PlaySound("Choose_Card");
        
        Card1Root.collider.enabled = false;
        Card2Root.collider.enabled = false;
        Card3Root.collider.enabled = false;
        
        SelectCardIndex = card2Index;
        
        Invoke("GetBonus", 1.1f);
    }
    
    public void ClickCard3()
    {
        MasterAudio.PlaySound("Choose_Card");
        
        Card1Root.collider.enabled = false;
        Card2Root.collider.enabled = false;
        Card3Root.collider.enabled = false;
        
        SelectCardIndex = card3Index;
        
        Invoke("GetBonus", 1.1f);
    }
}
