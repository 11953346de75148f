using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BonusHandler : MonoBehaviour
{
    public MainLogic mainLogic;     // link to logic class
    public bool isStraightBonus;

    // bet dialog
    public Text typeText;           // type of bonus text
    public Slider betSlider;        // bet slider for dlgBet
    public GameObject dlgBet;

    // bet showns at the bookmaker
    public GameObject objFlush;
    public TextMesh txtFlush;
    public TextMesh txtFlushShadow;
    public GameObject objStraight;
    public TextMesh txtStraight;
    public TextMesh txtStraightShadow;

    /// <summary>
    /// Static, so one open dialog blocks clicks on every bonus spot, flush and straight alike.
    /// </summary>
    static bool isBetDlgShown = false;  // state of showing bet dialog

    void OnMouseUp()
    {
        if (isBetDlgShown)
            return;

        // Cash left after the ante, never negative; e.g. cash 100 and ante 30 give a cap of 70.
        betSlider.maxValue = Mathf.Max(mainLogic.playerCash - mainLogic.anteWager, 0); // number of money

        // show bonus bet
        if (isStraightBonus)
            betSlider.value = mainLogic.bonusStraight;
        else
            betSlider.value = mainLogic.bonusFlush;

        // min 1$
        if (betSlider.maxValue < 1)
            return;

        StartCoroutine(mouseupproc());
    }

    IEnumerator mouseupproc()
    {
        isBetDlgShown = true;

        // text about type of bonus
        if (isStraightBonus)
            typeText.text = "Straight Flush\nBonus";
        else
            typeText.text = "Flush\nBonus";

        dlgBet.GetComponent<Animator>().SetBool("ShowBetDlg", true);
        yield return new WaitForSeconds(0.5f);

        // UIHandler.OnBetClick clears ShowBetDlg when the player presses Bet; poll until then.
        while (dlgBet.GetComponent<Animator>().GetBool("ShowBetDlg"))
            yield return new WaitForSeconds(0.5f);

        // Gives the hide animation time before the table is updated.
        yield return new WaitForSeconds(0.5f);

        // Truncated to whole dollars.
        if (isStraightBonus)
            mainLogic.bonusStraight = (int)betSlider.value;
        else
            mainLogic.bonusFlush = (int)betSlider.value;

        //showing current bets
        objFlush.SetActive(mainLogic.bonusFlush > 0);
        txtFlush.text = txtFlushShadow.text = mainLogic.bonusFlush.ToString();

        objStraight.SetActive(mainLogic.bonusStraight > 0);
        txtStraight.text = txtStraightShadow.text = mainLogic.bonusStraight.ToString();

        // Cleared last so no new dialog opens while the bets are being stored.
        isBetDlgShown = false;
    }

    // Use this for initialization
    void Start()
    {
    
    }
}
