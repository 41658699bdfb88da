/*
 * Runs the escape-room game scene: a strip of wall panels slid sideways to show one wall at a
 * time, item pick-ups, a 14-position inventory with a single selection, and six jewel slots that
 * open the way to the clear scene. Awake reads TitleManager.startMode, resets every flag and, for
 * mode 2, restores the flags from PlayerPrefs before the first DisplayWall. Each navigation
 * handler sets wallNo and calls DisplayWall, which resets iMode to 1 and redraws that wall's
 * sprites, icon frames and arrows. ClearButtons then hides the message and picture. Tap handlers
 * use iMode to act once per visit, and PushItemSelect and PushFill share iSelectedItem.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class GameManager : MonoBehaviour
{
    // Wall numbers, for the switches and checks below.
    const int WALL_15 = 15; const int WALL_16 = 16; const int WALL_17 = 17; const int WALL_18 = 18;
    const int WALL_19 = 19; const int WALL_20 = 20; const int WALL_21 = 21; const int WALL_22 = 22;
    const int WALL_23 = 23; const int WALL_24 = 24; const int WALL_25 = 25; const int WALL_26 = 26;
    const int WALL_27 = 27; const int WALL_28 = 28;

    /// <summary>
    /// Current wall, 1 to 29. DisplayWall turns it into the panel offset, and the arrow and back
    /// handlers map it to neighbouring walls.
    /// </summary>
    int wallNo;
    /// <summary>
    /// Copied from TitleManager.startMode in Awake. 2 loads saved progress; 1, or any other value,
    /// keeps the fresh defaults.
    /// </summary>
    int iStartMode;
    /// <summary>
    /// Highlighted inventory position, 1 to 14, or -1 for none. PushFill accepts 3, 5, 7, 9, 11 and
    /// 13 as jewels A to F.
    /// </summary>
    int iSelectedItem;
    /// <summary>
    /// Per-wall sub-state. DisplayWall sets it to 1 on every redraw, and a tap handler moves it to
    /// 2 once it has changed the wall's picture, so repeated taps do nothing until the wall is
    /// shown again.
    /// </summary>
    int iMode;

    // Items and jewels held, and jewels fitted on wall 28.
    bool doesToolBoxHave, doesDriverHave, doesDispenserHave, doesBottleHave, doesCompactHave, doesBagHave, doesBookHave;
    bool doesJewelA_Have, doesJewelB_Have, doesJewelC_Have, doesJewelD_Have, doesJewelE_Have, doesJewelF_Have;
    /// <summary>
    /// A jewel is held or fitted, not both: PushFill clears the _Have flag when it sets _Fit, and
    /// the pick-up methods refuse a fitted jewel.
    /// </summary>
    bool doesJewelA_Fit, doesJewelB_Fit, doesJewelC_Fit, doesJewelD_Fit, doesJewelE_Fit, doesJewelF_Fit;

    public GameObject panelWalls;
    /// <summary>
    /// Wall images whose sprites DisplayWall and the tap handlers swap between their back* states.
    /// </summary>
    public GameObject imageWall13, imageWall16, imageWall17, imageWall20, imageWall26, imageWall27, imageWall28;
    // Item icons.
    public GameObject imageToolBox, imageDriver, imageDispenser, imageBottle, imageCompact, imageBag, imageBook;
    public GameObject imageJewelA, imageJewelB, imageJewelC, imageJewelD, imageJewelE, imageJewelF;
    // Pick-up buttons.
    public GameObject buttonToolBox, buttonDriver, buttonDispenser, buttonBottle, buttonCompact, buttonBag, buttonBook;
    public GameObject buttonJewelA, buttonJewelB, buttonJewelC, buttonJewelD, buttonJewelE, buttonJewelF;
    public GameObject buttonLeft, buttonRight, buttonBack;
    public GameObject buttonMessage, textMessage, buttonPicture, imagePicture, textComment;
    public Canvas canvasSettings, canvasSaveConfirm;

    /// <summary>
    /// Named by wall and state; state _1 is set on arrival by DisplayWall, and the tap and pick-up
    /// handlers move to the later states.
    /// </summary>
    public Sprite back13_1, back16_1, back16_2, back16_3, back17_1, back17_2, back17_3, back20_1, back20_3;
    public Sprite back26_1, back26_2, back27_1, back27_2, back28_7;
    public Sprite imgItemFrame, imgItemFrameSelect, imgBookPicture, imgCompact2;
    /// <summary>
    /// imgJewelNone_FIT is the empty slot drawn on wall 28 for any jewel not yet fitted.
    /// </summary>
    public Sprite imgJewelA_Fit, imgJewelB_Fit, imgJewelC_Fit, imgJewelD_Fit, imgJewelE_Fit, imgJewelF_Fit, imgJewelNone_FIT;
    // Item frames, position p at index p - 1, and the six slots of wall 28.
    public GameObject[] buttonIcon = new GameObject[14];
    /// <summary>
    /// Slot index to jewel, used identically by PushFill and DisplayWall: 0 F, 1 A, 2 C, 3 B, 4 D,
    /// 5 E.
    /// </summary>
    public GameObject[] imageSlot = new GameObject[6];

    void Start()
    {
    }

    /// <summary>
    /// Awake runs before the first frame, so dialogs are hidden and flags reset before anything is
    /// drawn. The order matters: LoadPrefs overwrites the reset flags and icons, and DisplayWall
    /// must come after it so walls 27, 28 and 29 reflect the loaded state.
    /// </summary>
    void Awake()
    {
        canvasSettings.enabled = false;
        canvasSaveConfirm.enabled = false;

        // Every game starts on wall 1, even when continuing, since SavePrefs writes no wall
        // number.
        wallNo = 1;
        iStartMode = TitleManager.startMode;
        doesToolBoxHave = false; doesDriverHave = false;
        doesJewelA_Have = false; doesDispenserHave = false;
        doesJewelB_Have = false; doesBottleHave = false;
        doesJewelC_Have = false; doesCompactHave = false;
        doesJewelD_Have = false; doesBagHave = false;
        doesJewelE_Have = false; doesBookHave = false;
        doesJewelF_Have = false;
        doesJewelA_Fit = false; doesJewelB_Fit = false;
        doesJewelC_Fit = false; doesJewelD_Fit = false;
        doesJewelE_Fit = false; doesJewelF_Fit = false;
        imageToolBox.SetActive(false); imageDriver.SetActive(false);
        imageJewelA.SetActive(false); imageDispenser.SetActive(false);
        imageJewelB.SetActive(false); imageBottle.SetActive(false);
        imageJewelC.SetActive(false); imageCompact.SetActive(false);
        imageJewelD.SetActive(false); imageBag.SetActive(false);
        imageJewelE.SetActive(false); imageBook.SetActive(false);
        imageJewelF.SetActive(false);
        iSelectedItem = -1;

        buttonPicture.SetActive(false);
        buttonMessage.SetActive(false);

        if (iStartMode == 1)
        {
            // 始める
        }
        else if (iStartMode == 2)
        {
            // つづける
            LoadPrefs();
        }
        DisplayWall();
        ClearButtons();
    }
   
    /// <summary>
    /// Closes both overlays at once; PushButtonPicture does the same, so dismissing either one
    /// hides both.
    /// </summary>
    public void PushButtonMessage()
    {
        buttonMessage.SetActive(false);
        buttonPicture.SetActive(false);
    }

    public void PushButtonPicture()
    {
        buttonMessage.SetActive(false);
        buttonPicture.SetActive(false);
    }

    /// <summary>
    /// Jumps to the wall a button names. An out-of-range number keeps the current wall but still
    /// redraws and clears the overlays.
    /// </summary>
    public void PushButtonWall(int iWallNo)
    {
        if (iWallNo >= 1 && iWallNo <= 29)
        {
            wallNo = iWallNo;
        }
        DisplayWall();
        ClearButtons();
    }

    /// <summary>
    /// Rotates among the four main walls: left goes 1 to 23 to 12 to 9 and back to 1. On any other
    /// wall nothing matches and only the redraw happens; DisplayArrowButtons hides the arrows there
    /// anyway.
    /// </summary>
    public void PushButtonLeft()
    {
        switch (wallNo)
        {
            case 1:
                wallNo = WALL_23;
                break;
            case 9:
                wallNo = 1;
                break;
            case 12:
                wallNo = 9;
                break;
            case WALL_23:
                wallNo = 12;
                break;
        }
        DisplayWall();
        ClearButtons();
    }

    /// <summary>
    /// The opposite rotation: 1 to 9 to 12 to 23 and back to 1.
    /// </summary>
    public void PushButtonRight()
    {
        switch(wallNo)
        {
            case 1:
                wallNo = 9;
                break;
            case 9:
                wallNo = 12;
                break;
            case 12:
                wallNo = WALL_23;
                break;
            case WALL_23:
                wallNo = 1;
                break;
        }
        DisplayWall();
        ClearButtons();
    }

    /// <summary>
    /// Maps each sub-wall to the wall it opens from, so 16 goes to 15 and then to 12, and 28 goes
    /// to 5 and then to 23. Walls not listed, including the four main walls, keep wallNo and only
    /// redraw.
    /// </summary>
    public void PushButtonBack()
    {
        switch (wallNo)
        {
            case 2: wallNo = 1; break;
            case 4: case 5: case 6: wallNo = WALL_23; break;
            case 8: wallNo = 12; break;
            case 13: wallNo = 12; break;
            case WALL_15: wallNo = 12; break;
            case WALL_16: wallNo = WALL_15; break;
            case WALL_17: wallNo = WALL_15; break;
            case WALL_19: wallNo = 2; break;
            case WALL_20: wallNo = WALL_19; break;
            case WALL_22: wallNo = 9; break;
            case WALL_25: wallNo = 8; break;
            case WALL_26: wallNo = WALL_25; break;
            case WALL_27: wallNo = WALL_25; break;
            case WALL_28: wallNo = 5; break;
            case 29: wallNo = 12; break;
        }
        DisplayWall();
        ClearButtons();
    }

    public void PushTap13_2()
    {

    }

    public void PushTap13_3()
    {

    }

    /// <summary>
    /// The first tap on wall 16 opens it. If the tool box is already held, it shows the emptied
    /// sprite back16_3 and keeps the pick-up hidden; otherwise it shows back16_2 with the tool box
    /// button. Setting iMode to 2 blocks repeats until DisplayWall resets it.
    /// </summary>
    public void PushTap16_2()
    {
        if (iMode == 1)
        {
            iMode = 2;
            if (doesToolBoxHave) { imageWall16.GetComponent<Image>().sprite = back16_3; buttonToolBox.SetActive(false); }
            else { imageWall16.GetComponent<Image>().sprite = back16_2; buttonToolBox.SetActive(true); }
        }
    }

    /// <summary>
    /// Takes the tool box once; the wall switches to the emptied sprite and the button hides, so it
    /// cannot be taken twice.
    /// </summary>
    public void PushButtonToolBox()
    {
        if (!doesToolBoxHave)
        {
            doesToolBoxHave = true;
            imageToolBox.SetActive(true);
            imageWall16.GetComponent<Image>().sprite = back16_3;
            buttonToolBox.SetActive(false);
            DisplayMessage("ツールボックスを手に入れた");
        }
    }

    /// <summary>
    /// Same pattern for wall 17 and the book. In the held case buttonBook stays as DisplayWall left
    /// it, which is hidden.
    /// </summary>
    public void PushTap17_2()
    {
        if (iMode == 1)
        {
            iMode = 2;
            if (doesBookHave) { imageWall17.GetComponent<Image>().sprite = back17_3; }
            else { imageWall17.GetComponent<Image>().sprite = back17_2; buttonBook.SetActive(true); }
        }
    }

    public void PushButtonBook()
    {
        if (!doesBookHave)
        {
            doesBookHave = true;
            imageBook.SetActive(true);
            imageWall17.GetComponent<Image>().sprite = back17_3;
            buttonBook.SetActive(false);
            DisplayMessage("本を手に入れた");
        }
    }

    /// <summary>
    /// Changes only the picture; no flag depends on wall 20 here.
    /// </summary>
    public void PushTap20_2()
    {
        if (iMode == 1)
        {
            imageWall20.GetComponent<Image>().sprite = back20_3;
            iMode = 2;
        }
    }

    /// <summary>
    /// The first tap succeeds only with all six jewels fitted: it shows back26_2 and moves iMode to
    /// 2, and the next tap loads ClearScene. If any jewel is missing, iMode stays 1 and a message
    /// shows. Leaving the wall resets iMode, so the opening must be repeated.
    /// </summary>
    public void PushTap26_2()
    {
        if (iMode == 1)
        {
            if (doesJewelA_Fit && doesJewelB_Fit && doesJewelC_Fit && doesJewelD_Fit && doesJewelE_Fit && doesJewelF_Fit)
            {
                imageWall26.GetComponent<Image>().sprite = back26_2;
                iMode = 2;
            }
            else
            {
                DisplayMessage("正しくジュエルがはめ込まれていない");
            }
        }
        else  // iMode=2
        {
            SceneManager.LoadScene("ClearScene");
        }
    }

    /// <summary>
    /// Handles taps on the 14 inventory frames in two stages. First it toggles the highlight:
    /// select when nothing is selected, deselect on a second tap of the same frame (also closing
    /// the picture), or move the highlight. Then it applies a position-specific effect. Some
    /// positions produce a new item from a held one, for example position 1 with the tool box gives
    /// the driver. Odd positions 3 to 13 are jewels A to F.
    /// </summary>
    public void PushItemSelect(int iTapItemPosition)
    {
        // Positions outside 1 to 14 would index past buttonIcon, so they are rejected before any
        // state changes.
        if (iTapItemPosition < 1 || iTapItemPosition > 14) return;
        // アイテム選択
        if (iSelectedItem == -1)
        {
            iSelectedItem = iTapItemPosition;
            buttonIcon[iTapItemPosition - 1].GetComponent<Image>().sprite = imgItemFrameSelect;
        }
        else
        {
            if (iSelectedItem == iTapItemPosition)
            {
                iSelectedItem = -1;
                buttonIcon[iTapItemPosition - 1].GetComponent<Image>().sprite = imgItemFrame;
                PushButtonPicture();
            }
            else
            {
                buttonIcon[iSelectedItem - 1].GetComponent<Image>().sprite = imgItemFrame;
                buttonIcon[iTapItemPosition - 1].GetComponent<Image>().sprite = imgItemFrameSelect;
                iSelectedItem = iTapItemPosition;
            }
        }

        // ドライバー
        if (iTapItemPosition == 1)
        {
            // The driver comes out of the tool box once; doesDriverHave blocks a repeat.
            if (doesToolBoxHave && doesDriverHave == false)
            {
                doesDriverHave = true;
                imageDriver.SetActive(true);
                DisplayMessage("ドライバーを手に入れた");
            }
        }
        // ジュエルC
        else if (iTapItemPosition == 6)
        {
            // Jewel C needs both the bottle and the driver. Without the driver a message appears
            // and nothing is gained, so the tap can be retried later.
            if (doesBottleHave && doesJewelC_Have == false && doesJewelC_Fit == false)
            {
                if (doesDriverHave == false)
                {
                    DisplayMessage("ドライバーがない");
                }
                else
                {
                    doesJewelC_Have = true;
                    imageJewelC.SetActive(true);
                    DisplayMessage("ジュエルCを手に入れた");
                }
            }
        }
        // ジュエルB
        else if (iTapItemPosition == 4)
        {
            if (doesDispenserHave && doesJewelB_Have == false && doesJewelB_Fit == false)
            {
                doesJewelB_Have = true;
                imageJewelB.SetActive(true);
                DisplayMessage("ジュエルBを手に入れた");
            }
        }
        // ジュエルD
        else if (iTapItemPosition == 8)
        {
            // Opening the compact also shows its second picture alongside the message.
            if (doesCompactHave && doesJewelD_Have == false && doesJewelD_Fit == false)
            {
                doesJewelD_Have = true;
                imageJewelD.SetActive(true);
                DisplayPicture(imgCompact2);
                DisplayMessage("ジュエルDを手に入れた");
            }
        }
        // ジュエルE
        else if (iTapItemPosition == 10)
        {
            if (doesBagHave && doesJewelE_Have == false && doesJewelE_Fit == false)
            {
                doesJewelE_Have = true;
                imageJewelE.SetActive(true);
                DisplayMessage("ジュエルEを手に入れた");
            }
        }
        // 本の写真
        else if (iTapItemPosition == 12)
        {
            // Shows the book's page each time it is tapped, with no state change.
            if (doesBookHave == true)
            {
                DisplayPicture(imgBookPicture);
                DisplayMessage("本を開いてみた");
            }
        }

        // 「ジュエルＡ」選択
        else if (iTapItemPosition == 3)
        {
            // The jewel icons only keep the selection made above, and a deselect there stays.
            // PushFill reads that selection to place them.
            if (iSelectedItem != -1 && doesJewelA_Have == true && doesJewelA_Fit == false)
            {
                iSelectedItem = 3;
            }
        }
        // 「ジュエルＢ」選択
        else if (iTapItemPosition == 5)
        {
            if (iSelectedItem != -1 && doesJewelB_Have == true && doesJewelB_Fit == false)
            {
                iSelectedItem = 5;
            }
        }
        // 「ジュエルＣ」選択
        else if (iTapItemPosition == 7)
        {
            if (iSelectedItem != -1 && doesJewelC_Have == true && doesJewelC_Fit == false)
            {
                iSelectedItem = 7;
            }
        }
        // 「ジュエルＤ」選択
        else if (iTapItemPosition == 9)
        {
            if (iSelectedItem != -1 && doesJewelD_Have == true && doesJewelD_Fit == false)
            {
                iSelectedItem = 9;
            }
        }
        // 「ジュエルＥ」選択
        else if (iTapItemPosition == 11)
        {
            if (iSelectedItem != -1 && doesJewelE_Have == true && doesJewelE_Fit == false)
            {
                iSelectedItem = 11;
            }
        }
        // 「ジュエルＦ」選択
        else if (iTapItemPosition == 13)
        {
            if (iSelectedItem != -1 && doesJewelF_Have == true && doesJewelF_Fit == false)
            {
                iSelectedItem = 13;
            }
        }
    }

    /// <summary>
    /// Reached from the wall 27 button and through PushUseDispenser. After pickup, wall 27 shows
    /// back27_2, which DisplayWall keeps while A is held or fitted.
    /// </summary>
    public void PushButtonJewelA()
    {
        if (doesJewelA_Have == false && doesJewelA_Fit == false)
        {
            doesJewelA_Have = true;
            imageJewelA.SetActive(true);
            imageWall27.GetComponent<Image>().sprite = back27_2;
            buttonJewelA.SetActive(false);
            DisplayMessage("ジュエルＡを手に入れた");
        }
    }

    /// <summary>
    /// Jewel F's button is on wall 29; DisplayWall shows it only while F is neither held nor
    /// fitted.
    /// </summary>
    public void PushButtonJewelF()
    {
        if (doesJewelF_Have == false && doesJewelF_Fit == false)
        {
            doesJewelF_Have = true;
            imageJewelF.SetActive(true);
            buttonJewelF.SetActive(false);
            DisplayMessage("ジュエルＦを手に入れた");
        }
    }

    public void PushButtonDispenser()
    {
        if (!doesDispenserHave)
        {
            doesDispenserHave = true;
            imageDispenser.SetActive(true);
            buttonDispenser.SetActive(false);
            DisplayMessage("化粧ディスペンサーを手に入れた");
        }
    }

    /// <summary>
    /// Using the dispenser yields jewel A through the same pick-up path, so the held and fitted
    /// guard applies.
    /// </summary>
    public void PushUseDispenser()
    {
        PushButtonJewelA();
    }

    public void PushButtonBottle()
    {
        if (!doesBottleHave)
        {
            doesBottleHave = true;
            imageBottle.SetActive(true);
            buttonBottle.SetActive(false);
            DisplayMessage("化粧品ボトルを手に入れた");
        }
    }

    public void PushUseBottle()
    {
    }

    public void PushButtonCompact()
    {
        if (!doesCompactHave)
        {
            doesCompactHave = true;
            imageCompact.SetActive(true);
            buttonCompact.SetActive(false);
            DisplayMessage("化粧品コンパクトを手に入れた");
        }
    }

    public void PushButtonBag()
    {
        if (!doesBagHave)
        {
            doesBagHave = true;
            imageBag.SetActive(true);
            buttonBag.SetActive(false);
            DisplayMessage("ショッピングバッグを手に入れた");
        }
    }

    /// <summary>
    /// Places the selected jewel in slot iPosition of wall 28. Each slot takes one jewel, and only
    /// while that jewel's inventory position is selected, for example slot 1 needs iSelectedItem 3
    /// for jewel A. On success the jewel moves from held to fitted, its icon hides, the slot sprite
    /// changes and the selection clears. A wrong jewel or no selection only redraws the frames.
    /// </summary>
    public void PushFill(int iPosition)
    {
        if (iPosition == 1)
        {
            if (iSelectedItem == 3 && doesJewelA_Have == true && doesJewelA_Fit == false)
            {
                iSelectedItem = -1;
                doesJewelA_Have = false; doesJewelA_Fit = true;
                imageJewelA.SetActive(false);
                imageSlot[1].GetComponent<Image>().sprite = imgJewelA_Fit;
                DisplayMessage("ジュエル A をフィットさせた");
            }
        }
        else if (iPosition == 0)
        {
            if (iSelectedItem == 13 && doesJewelF_Have == true && doesJewelF_Fit == false)
            {
                iSelectedItem = -1;
                doesJewelF_Have = false; doesJewelF_Fit = true;
                imageJewelF.SetActive(false);
                imageSlot[0].GetComponent<Image>().sprite = imgJewelF_Fit;
                DisplayMessage("ジュエル F をフィットさせた");
            }
        }
        else if (iPosition == 5)
        {
            if (iSelectedItem == 11 && doesJewelE_Have == true && doesJewelE_Fit == false)
            {
                iSelectedItem = -1;
                doesJewelE_Have = false; doesJewelE_Fit = true;
                imageJewelE.SetActive(false);
                imageSlot[5].GetComponent<Image>().sprite = imgJewelE_Fit;
                DisplayMessage("ジュエル E をフィットさせた");
            }
        }
        else if (iPosition == 4)
        {
            if (iSelectedItem == 9 && doesJewelD_Have == true && doesJewelD_Fit == false)
            {
                iSelectedItem = -1;
                doesJewelD_Have = false; doesJewelD_Fit = true;
                imageJewelD.SetActive(false);
                imageSlot[4].GetComponent<Image>().sprite = imgJewelD_Fit;
                DisplayMessage("ジュエル D をフィットさせた");
            }
        }
        else if (iPosition == 2)
        {
            if (iSelectedItem == 7 && doesJewelC_Have == true && doesJewelC_Fit == false)
            {
                iSelectedItem = -1;
                doesJewelC_Have = false; doesJewelC_Fit = true;
                imageJewelC.SetActive(false);
                imageSlot[2].GetComponent<Image>().sprite = imgJewelC_Fit;
                DisplayMessage("ジュエル C をフィットさせた");
            }
        }
        else if (iPosition == 3)
        {
            if (iSelectedItem == 5 && doesJewelB_Have == true && doesJewelB_Fit == false)
            {
                iSelectedItem = -1;
                doesJewelB_Have = false; doesJewelB_Fit = true;
                imageJewelB.SetActive(false);
                imageSlot[3].GetComponent<Image>().sprite = imgJewelB_Fit;
                DisplayMessage("ジュエル B をフィットさせた");
            }
        }
        // A fitted jewel's frame is cleared with its selection.
        DisplayIconButtons();
    }

    /// <summary>
    /// Replaces the overlay text. It stays visible until a message or picture button, or
    /// ClearButtons, hides it.
    /// </summary>
    void DisplayMessage(string msg)
    {
        buttonMessage.SetActive(true);
        textMessage.GetComponent<Text>().text = msg;
    }

    /// <summary>
    /// The picture overlay sits alongside the message, and the two are hidden together.
    /// </summary>
    void DisplayPicture(Sprite sprite)
    {
        buttonPicture.SetActive(true);
        imagePicture.GetComponent<Image>().sprite = sprite;
    }

    void DisplayComment(string str)
    {
        textComment.GetComponent<Text>().text = str;
    }

    /// <summary>
    /// Slides panelWalls so the current wall is in view: each wall is 1000 units wide, so wall 16
    /// puts the panel at x = -15000. Then it redraws only that wall from the flags. Walls 16 and 17
    /// revert to closed sprites with pick-ups hidden, 27 and 28 follow the jewel flags, and 29
    /// toggles F's button.
    /// </summary>
    void DisplayWall()
    {
        // An out-of-range wallNo leaves the panel where it was.
        if (1 <= wallNo && wallNo <= 29)
        {
            panelWalls.transform.localPosition = new Vector3(-1000 * (wallNo - 1), 0, 0);
        }

        if (wallNo == 13)
        {
           imageWall13.GetComponent<Image>().sprite = back13_1;
        }

        // Returning to wall 16 closes it even after the tool box is taken; PushTap16_2 reopens it
        // with the right sprite.
        if(wallNo == WALL_16)
        {
            imageWall16.GetComponent<Image>().sprite = back16_1;
            buttonToolBox.SetActive(false);
        }

        if (wallNo == WALL_17)
        {
            imageWall17.GetComponent<Image>().sprite = back17_1;
            buttonBook.SetActive(false);
        }

        if (wallNo == WALL_20)
        {
            imageWall20.GetComponent<Image>().sprite = back20_1;
        }

        if (wallNo == WALL_26)
        {
            imageWall26.GetComponent<Image>().sprite = back26_1;
        }

        if (wallNo == WALL_27)
        {
            if (doesJewelA_Have == false && doesJewelA_Fit == false)
            {
                imageWall27.GetComponent<Image>().sprite = back27_1;
            }
            else
            {
                imageWall27.GetComponent<Image>().sprite = back27_2;
            }
        }

        // Rebuilds all six slots from the _Fit flags so a loaded save or an earlier fitting shows,
        // using the same slot mapping as PushFill.
        if (wallNo == WALL_28)
        {
            imageWall28.GetComponent<Image>().sprite = back28_7;
            if (doesJewelA_Fit == true) imageSlot[1].GetComponent<Image>().sprite = imgJewelA_Fit;
            else imageSlot[1].GetComponent<Image>().sprite = imgJewelNone_FIT;
            if (doesJewelB_Fit == true) imageSlot[3].GetComponent<Image>().sprite = imgJewelB_Fit;
            else imageSlot[3].GetComponent<Image>().sprite = imgJewelNone_FIT;
            if (doesJewelC_Fit == true) imageSlot[2].GetComponent<Image>().sprite = imgJewelC_Fit;
            else imageSlot[2].GetComponent<Image>().sprite = imgJewelNone_FIT;
            if (doesJewelD_Fit == true) imageSlot[4].GetComponent<Image>().sprite = imgJewelD_Fit;
            else imageSlot[4].GetComponent<Image>().sprite = imgJewelNone_FIT;
            if (doesJewelE_Fit == true) imageSlot[5].GetComponent<Image>().sprite = imgJewelE_Fit;
            else imageSlot[5].GetComponent<Image>().sprite = imgJewelNone_FIT;
            if (doesJewelF_Fit == true) imageSlot[0].GetComponent<Image>().sprite = imgJewelF_Fit;
            else imageSlot[0].GetComponent<Image>().sprite = imgJewelNone_FIT;
        }

        if (wallNo == 29)
        {
            if (doesJewelF_Have == false && doesJewelF_Fit == false)
            {
                buttonJewelF.SetActive(true);
            }
            else
            {
                buttonJewelF.SetActive(false);
            }
        }

        // Resets the per-wall tap state so each visit starts closed.
        iMode = 1;
        DisplayIconButtons();
        DisplayArrowButtons();
    }

    /// <summary>
    /// Redraws all 14 frames from iSelectedItem; with -1 every frame is plain.
    /// </summary>
    public void DisplayIconButtons()
    {
        for (int i = 0; i < 14; i++)
        {
            if (i + 1 == iSelectedItem && iSelectedItem != -1)
            {
                buttonIcon[i].GetComponent<Image>().sprite = imgItemFrameSelect;
            }
            else
            {
                buttonIcon[i].GetComponent<Image>().sprite = imgItemFrame;
            }
        }
    }

    /// <summary>
    /// Only the four rotation walls show left and right. Every other wall shows only back, matching
    /// PushButtonBack, which has no case for the main walls.
    /// </summary>
    public void DisplayArrowButtons()
    {
        switch (wallNo)
        {
            case 1: case 9: case 12: case WALL_23:
                buttonLeft.SetActive(true);
                buttonRight.SetActive(true);
                buttonBack.SetActive(false);
                break;
            default:
                buttonLeft.SetActive(false);
                buttonRight.SetActive(false);
                buttonBack.SetActive(true);
                break;
        }
       
    }

    public void DisplaySettings()
    {
        canvasSettings.enabled = true;
    }

    public void CloseSettings()
    {
        canvasSettings.enabled = false;
    }

    /// <summary>
    /// Swaps the settings canvas for the save confirmation.
    /// </summary>
    public void DisplaySaveConfirm()
    {
        canvasSettings.enabled = false;
        canvasSaveConfirm.enabled = true;
    }

    public void CloseSaveConfirm()
    {
        canvasSaveConfirm.enabled = false;
    }

    /// <summary>
    /// Writes every held and fitted flag as a 0 or 1 int under a key equal to the field name;
    /// LoadPrefs reads the same keys. Neither wallNo nor the selection is written.
    /// </summary>
    public void SavePrefs()
    {
        canvasSaveConfirm.enabled = false;
        if(doesJewelA_Fit) PlayerPrefs.SetInt("doesJewelA_Fit", 1); else PlayerPrefs.SetInt("doesJewelA_Fit", 0);
        if(doesJewelB_Fit) PlayerPrefs.SetInt("doesJewelB_Fit", 1); else PlayerPrefs.SetInt("doesJewelB_Fit", 0);
        if(doesJewelC_Fit) PlayerPrefs.SetInt("doesJewelC_Fit", 1); else PlayerPrefs.SetInt("doesJewelC_Fit", 0);
        if(doesJewelD_Fit) PlayerPrefs.SetInt("doesJewelD_Fit", 1); else PlayerPrefs.SetInt("doesJewelD_Fit", 0);
        if(doesJewelE_Fit) PlayerPrefs.SetInt("doesJewelE_Fit", 1); else PlayerPrefs.SetInt("doesJewelE_Fit", 0);
        if(doesJewelF_Fit) PlayerPrefs.SetInt("doesJewelF_Fit", 1); else PlayerPrefs.SetInt("doesJewelF_Fit", 0);

        if(doesJewelA_Have) PlayerPrefs.SetInt("doesJewelA_Have", 1); else PlayerPrefs.SetInt("doesJewelA_Have", 0);
        if(doesJewelB_Have) PlayerPrefs.SetInt("doesJewelB_Have", 1); else PlayerPrefs.SetInt("doesJewelB_Have", 0);
        if(doesJewelC_Have) PlayerPrefs.SetInt("doesJewelC_Have", 1); else PlayerPrefs.SetInt("doesJewelC_Have", 0);
        if(doesJewelD_Have) PlayerPrefs.SetInt("doesJewelD_Have", 1); else PlayerPrefs.SetInt("doesJewelD_Have", 0);
        if(doesJewelE_Have) PlayerPrefs.SetInt("doesJewelE_Have", 1); else PlayerPrefs.SetInt("doesJewelE_Have", 0);
        if(doesJewelF_Have) PlayerPrefs.SetInt("doesJewelF_Have", 1); else PlayerPrefs.SetInt("doesJewelF_Have", 0);

        if(doesToolBoxHave) PlayerPrefs.SetInt("doesToolBoxHave", 1); else PlayerPrefs.SetInt("doesToolBoxHave", 0);
        if(doesDriverHave) PlayerPrefs.SetInt("doesDriverHave", 1); else PlayerPrefs.SetInt("doesDriverHave", 0);
        if(doesDispenserHave) PlayerPrefs.SetInt("doesDispenserHave", 1); else PlayerPrefs.SetInt("doesDispenserHave", 0);
        if(doesBottleHave) PlayerPrefs.SetInt("doesBottleHave", 1); else PlayerPrefs.SetInt("doesBottleHave", 0);
        if(doesCompactHave) PlayerPrefs.SetInt("doesCompactHave", 1); else PlayerPrefs.SetInt("doesCompactHave", 0);
        if(doesBagHave) PlayerPrefs.SetInt("doesBagHave", 1); else PlayerPrefs.SetInt("doesBagHave", 0);
        if(doesBookHave) PlayerPrefs.SetInt("doesBookHave", 1); else PlayerPrefs.SetInt("doesBookHave", 0);

        DisplayMessage("保存しました");
    }

    /// <summary>
    /// Restores the flags from the SavePrefs keys; a missing key reads as 0, which means false. It
    /// also syncs icons and pick-up buttons. Held items hide their button, and an unheld tool shows
    /// its button again, while jewel buttons are only ever hidden here.
    /// </summary>
    public void LoadPrefs()
    {
        // Fitted flags only set state here; DisplayWall draws the slots when wall 28 is shown.
        if (PlayerPrefs.GetInt("doesJewelA_Fit", 0) == 1) doesJewelA_Fit = true; else doesJewelA_Fit = false;                       
        if (PlayerPrefs.GetInt("doesJewelB_Fit", 0) == 1) doesJewelB_Fit = true; else doesJewelB_Fit = false;                       
        if (PlayerPrefs.GetInt("doesJewelC_Fit", 0) == 1) doesJewelC_Fit = true; else doesJewelC_Fit = false;                       
        if (PlayerPrefs.GetInt("doesJewelD_Fit", 0) == 1) doesJewelD_Fit = true; else doesJewelD_Fit = false;                       
        if (PlayerPrefs.GetInt("doesJewelE_Fit", 0) == 1) doesJewelE_Fit = true; else doesJewelE_Fit = false;                       
        if (PlayerPrefs.GetInt("doesJewelF_Fit", 0) == 1) doesJewelF_Fit = true; else doesJewelF_Fit = false;
                       
        if (PlayerPrefs.GetInt("doesJewelA_Have", 0) == 1) { doesJewelA_Have = true; imageJewelA.SetActive(true); buttonJewelA.SetActive(false);  } else { doesJewelA_Have = false; imageJewelA.SetActive(false); }
        if (PlayerPrefs.GetInt("doesJewelB_Have", 0) == 1) { doesJewelB_Have = true; imageJewelB.SetActive(true); buttonJewelB.SetActive(false);  } else { doesJewelB_Have = false; imageJewelB.SetActive(false); }
        if (PlayerPrefs.GetInt("doesJewelC_Have", 0) == 1) { doesJewelC_Have = true; imageJewelC.SetActive(true); buttonJewelC.SetActive(false);  } else { doesJewelC_Have = false; imageJewelC.SetActive(false); }
        if (PlayerPrefs.GetInt("doesJewelD_Have", 0) == 1) { doesJewelD_Have = true; imageJewelD.SetActive(true); buttonJewelD.SetActive(false);  } else { doesJewelD_Have = false; imageJewelD.SetActive(false); }
        if (PlayerPrefs.GetInt("doesJewelE_Have", 0) == 1) { doesJewelE_Have = true; imageJewelE.SetActive(true); buttonJewelE.SetActive(false);  } else { doesJewelE_Have = false; imageJewelE.SetActive(false); }
        if (PlayerPrefs.GetInt("doesJewelF_Have", 0) == 1) { doesJewelF_Have = true; imageJewelF.SetActive(true); buttonJewelF.SetActive(false);  } else { doesJewelF_Have = false; imageJewelF.SetActive(false); }

        if (PlayerPrefs.GetInt("doesToolBoxHave", 0) == 1) { doesToolBoxHave = true; imageToolBox.SetActive(true); buttonToolBox.SetActive(false); } else { doesToolBoxHave = false; imageToolBox.SetActive(false); buttonToolBox.SetActive(true); }        
        if (PlayerPrefs.GetInt("doesDriverHave", 0) == 1) { doesDriverHave = true; imageDriver.SetActive(true); buttonDriver.SetActive(false); } else { doesDriverHave = false; imageDriver.SetActive(false); buttonDriver.SetActive(true); }
        if (PlayerPrefs.GetInt("doesDispenserHave", 0) == 1) { doesDispenserHave = true; imageDispenser.SetActive(true); buttonDispenser.SetActive(false); } else { doesDispenserHave = false; imageDispenser.SetActive(false); buttonDispenser.SetActive(true); }
        if (PlayerPrefs.GetInt("doesBottleHave", 0) == 1) { doesBottleHave = true; imageBottle.SetActive(true); buttonBottle.SetActive(false); } else { doesBottleHave = false; imageBottle.SetActive(false); buttonBottle.SetActive(true); }
        if (PlayerPrefs.GetInt("doesCompactHave", 0) == 1) { doesCompactHave = true; imageCompact.SetActive(true); buttonCompact.SetActive(false); } else { doesCompactHave = false; imageCompact.SetActive(false); buttonCompact.SetActive(true); }
        if (PlayerPrefs.GetInt("doesBagHave", 0) == 1) { doesBagHave = true; imageBag.SetActive(true); buttonBag.SetActive(false); } else { doesBagHave = false; imageBag.SetActive(false); buttonBag.SetActive(true); }
        if (PlayerPrefs.GetInt("doesBookHave", 0) == 1) { doesBookHave = true; imageBook.SetActive(true); buttonBook.SetActive(false); } else { doesBookHave = false; imageBook.SetActive(false); buttonBook.SetActive(true); }
    }

    void ClearButtons()
    {
        // A move closes what it leaves open: the message and the picture.
        buttonMessage.SetActive(false);
        buttonPicture.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
    }

}
