/*
 * Runs the trader exchange screen. Every frame it reads a change code from the first drop trigger
 * and rebuilds the deal rows for the item in the primary cell. There is always a money row priced
 * from the item's PriceKulta, plus one row per ListOneItemsInfo recipe when the item's exchange
 * type is One. The exchange type also decides how many extra cells are open, and an extra cell
 * that is closed gives its item back through its trigger. Clicking a row stores the deal in static
 * fields, and TraderChangePointClick then takes the amount from the primary cell and pays out
 * money or an item.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChangeTraderDeal : MonoBehaviour
{
    [SerializeField] private Sprite cellEmpty;
    [SerializeField] private Sprite kulta;
    /// <summary>
    /// Secondary cell i is found as this prefix plus i, its image as "Image" plus prefix plus i,
    /// and its count text below that image.
    /// </summary>
    private string CELL_SECONDARY = "CellSecondary";  
    /// <summary>
    /// The number of cells InitCell looks up. Cell 0 is the primary cell holding the offered item,
    /// and cells 1 to N-1 are the extra cells.
    /// </summary>
    public int N = 3;
    /// <summary>
    /// This matches the name Instantiate gives copies of an object named ImageOne, so DeleteList
    /// destroys cloned deal rows and leaves the template.
    /// </summary>
    private string DELEETE_LIST = "ImageOne(Clone)";
    [SerializeField] private Image cellResultExchange;
    [SerializeField] private TextMeshProUGUI cellResultTextExchange;
    private List<GameObject> cellSecondarysBut;
    private List<Image> cellSecondarysImage;
    private List<TextMeshProUGUI> cellSecondarysText;
    [SerializeField] List<TriggerDropTrader> triggerDropTrader;
    private ItemInfo[] itemInfos;

    [SerializeField] private GameObject Content;
    [SerializeField] private Scrollbar scrollbar;

    private ListOneItemsInfo[] listOneItemsInfos;
    [SerializeField] private GameObject imageOne;
    [SerializeField] private Image imageOne2;
    [SerializeField] private Image cell0;
    [SerializeField] private TextMeshProUGUI cell0Text;
    [SerializeField] private Image cellResult;
    [SerializeField] private TextMeshProUGUI cellResultText;
    [SerializeField] private Button buttonResult;
    [SerializeField] private TextMeshProUGUI buttonResultText;
    /// <summary>
    /// These are static, so every instance shares one selection: the amount of the primary item to
    /// take and the sprite name of the result. An empty or unset amount means nothing is selected.
    /// </summary>
    private static string textSelectedStatic;
    private static string imageSelectedStatic;

    /// <summary>
    /// InitCell must run before InitImageActive, which indexes the cell lists; at start only the
    /// primary cell stays open.
    /// </summary>
    private void Start()
    {
        InitCell();
        listOneItemsInfos = UnityEngine.Resources.LoadAll<ListOneItemsInfo>("Item/ListItemExchange/One");
        itemInfos = UnityEngine.Resources.LoadAll<ItemInfo>("Item");
        InitImageActive(0);
    }

    // Update is called once per frame
    void Update()
    {
        // The code picks the rebuild. 1 recomputes the rows without clearing old ones, 0 clears
        // the rows and closes all extra cells, and -1 clears and then recomputes. Any other value
        // does nothing.
        switch (triggerDropTrader[0].GetIsChangeTrader())
        {
            case 1:
                {
                    PrioritetActive();
                    break;
                }
            case 0:
                {
                    DeleteList();
                    InitImageActive(0);
                    break;
                }
            case -1:
                {
                    DeleteList();
                    PrioritetActive();
                    break;
                }
        }
        // The primary cell is kept visible even if something else has hidden it.
        if (!cellSecondarysImage[0].gameObject.activeSelf)
        {
            InitImageActiveOn(0);
        }
        // Resetting the code to -2, which no case handles, makes each change code act on one frame
        // only.
        triggerDropTrader[0].IsChangeTrader(-2);
    }

    private void InitCell()
    {
        cellSecondarysBut = new List<GameObject>();
        cellSecondarysImage = new List<Image>();
        cellSecondarysText = new List<TextMeshProUGUI>();
        for (int i = 0; i < N; i++)
        {
            //берем каждый объект цели обмена:
            var cellSec = transform.Find(CELL_SECONDARY + i.ToString());
            cellSecondarysBut.Add(cellSec.gameObject);
            //берем изображение предмета цели обмена:
            var cellSecImg = cellSec.Find("Image" + CELL_SECONDARY + i.ToString());
            cellSecondarysImage.Add(cellSecImg.GetComponent<Image>());
            //берем текст - количество цели обмена:
            var cellSecText = cellSecImg.Find("Text" + CELL_SECONDARY + i.ToString()).GetComponent<TextMeshProUGUI>();
                // An empty count is set to 1 so the many int.Parse calls on these texts always get
                // a number.
                cellSecText.text = (cellSecText.text == string.Empty) ? "1": cellSecText.text;
            
            cellSecondarysText.Add(cellSecText);
        }
    }

    /// <summary>
    /// The rows are rebuilt inside isPrioritetActive. Then the primary cell and the first count
    /// extra cells are opened, the rest are closed, and the scrollbar value is set to 1.
    /// </summary>
    public void PrioritetActive()
    {
        int count = isPrioritetActive(cellSecondarysImage);
        InitImageActiveOn(0);
        InitImageActive(count);
        scrollbar.value = 1;
    }

    /// <summary>
    /// Cell 0 is not handled here. Cells 1 to count are opened and count+1 to N-1 are closed; for
    /// example, with N 3 and count 1, cell 1 opens and cell 2 closes.
    /// </summary>
    private void InitImageActive(int count)
    {
        
        for (int i = 1; i <= count; i++)
        {
            InitImageActiveOn(i);
        }
        for (int i = count + 1; i <= N - 1; i++)
        {
            InitImageActiveOff(i);
        }
    }

    private void InitImageActiveOn(int j)
    {
        
        cellSecondarysBut[j].GetComponent<Image>().color = Color_UI.ColorChangeTraderImageActiveOn;
        cellSecondarysImage[j].gameObject.SetActive(true);
    }

    /// <summary>
    /// A cell that still holds an item passes its parsed amount and sprite name to its trigger,
    /// together with the slot index from InventoryAddInEmpty. Only then is the cell dimmed and its
    /// image hidden.
    /// </summary>
    public void InitImageActiveOff(int j)
    {
        if (cellSecondarysImage[j].sprite != cellEmpty)
        {
            int cellCompleteInv = triggerDropTrader[j].InventoryAddInEmpty();
            triggerDropTrader[j].InventoryEnchangeOff(cellCompleteInv, int.Parse(cellSecondarysText[j].text), cellSecondarysImage[j].sprite.name);
        }
        cellSecondarysBut[j].GetComponent<Image>().color = Color_UI.ColorChangeTraderImageActiveOff;
        cellSecondarysImage[j].gameObject.SetActive(false);

    }

    /// <summary>
    /// Returns how many extra cells to open. Type One builds recipe rows and returns 0. Type Two
    /// caps the result at 1, and Tree or any other type at 2, but counting stops at the first empty
    /// cell from cell 0. For example, with Tree and only cell 0 filled it returns 1, which opens
    /// the next empty cell. With cells 0 and 1 filled it returns 2.
    /// </summary>
    public int isPrioritetActive(List<Image> prioritet)
    {
        int priorite = 2;
        int j = 0;
        ItemInfo item = GetItemInfoImgCell0();
        InitListCreate(item);
        var type = item.ListExchange;
        switch (type)
        {
            case ItemInfo.Exchange.One:
                {
                    CreateListOne(item);
                    return 0;
                }
            case ItemInfo.Exchange.Two:
                {
                    priorite = 1;
                    break;
                }
            case ItemInfo.Exchange.Tree:
                {
                    priorite = 2;
                    break;
                }
        }
            
        for (int i = 0; i < prioritet.Count; i++)
        {
            if (prioritet[i].sprite == cellEmpty)
            {
                return j;

            }
            j++;
            if (j == priorite)
            {
                return priorite;

            }
        }

        return j;
    }

    /// <summary>
    /// Builds the money row, whose total is PriceKulta times the primary amount; for example, price
    /// 5 and amount 3 gives 15. A total below 1 is shown blank, so a total of 1 reads as a number
    /// and is paid out. The template row's cells are written first because Instantiate copies the
    /// template's current state. This row is marked selected by default, with its amount and the
    /// kulta sprite name stored as the selection.
    /// </summary>
    private void InitListCreate(ItemInfo item)
    {

        cellResultExchange.sprite = kulta;
        int priceTextCell0 = int.Parse(cellSecondarysText[0].text);
        cellResultTextExchange.text = (item.PriceKulta * priceTextCell0).ToString();
        if (int.Parse(cellResultTextExchange.text) < 1)
        {
            cellResultTextExchange.text = string.Empty;
        }
       

        cell0.sprite = cellSecondarysImage[0].sprite;
        // An amount of 1 is shown blank in the row, and the row readers treat blank as 1.
        cell0Text.text = (int.Parse(cellSecondarysText[0].text) == 1) ? string.Empty : cellSecondarysText[0].text;
        textSelectedStatic = cellSecondarysText[0].text;
        //CellSecundaryInit:
        imageOne2.color = Color_UI.ColorChangeTraderSelected;

        cellResult.sprite = cellResultExchange.sprite;
        imageSelectedStatic = cellResultExchange.sprite.name;
        cellResultText.text = cellResultTextExchange.text;

        imageOne.GetComponent<Image>().color = Color_UI.ColorChangeTraderImageActiveOn;

        ButtonUpdateVisual("Выбрано", false);

        Instantiate(imageOne, Content.transform);
}

    /// <summary>
    /// Items are matched by sprite reference; if no loaded ItemInfo uses the primary cell's sprite,
    /// this returns null.
    /// </summary>
    private ItemInfo GetItemInfoImgCell0()
    {
        foreach (var item in itemInfos)
        {
            if (item.Img == cellSecondarysImage[0].sprite)
                return item;
        }
        return null;
    }

    /// <summary>
    /// Adds one row for each recipe whose required item is this item. A row is blocked and its
    /// button disabled when the primary amount is below the recipe Count, for example 2 held
    /// against 3 needed. The result amount is left blank, which ClickListGetChange reads as 1.
    /// </summary>
    private void CreateListOne(ItemInfo item)
    {
        
        foreach (var recipe in listOneItemsInfos)
        {
            if (item == recipe.ItemOne)
            {
                if (int.Parse(cellSecondarysText[0].text) < recipe.Count)
                {
                    ButtonUpdateVisual("Недоступно", false);
                    imageOne2.color = Color_UI.ColorChangeTraderBlocked;
                }
                else
                {
                    ButtonUpdateVisual("Выбрать", true);
                    imageOne2.color = Color_UI.ColorChangeTraderUnblocked;
                }

                imageOne.GetComponent<Image>().color = Color_UI.ColorChangeTraderSelected;

                cell0.sprite = recipe.ItemOne.Img;
                cell0Text.text = (recipe.Count == 1) ? string.Empty : recipe.Count.ToString();

                cellResult.sprite = recipe.ItemResult.Img;
                cellResultText.text = string.Empty;

                Instantiate(imageOne, Content.transform);
            }
        }
        
    }

    /// <summary>
    /// Clears the money result and destroys only cloned rows tagged itemsMainTrader; Destroy takes
    /// effect at the end of the frame.
    /// </summary>
    private void DeleteList()
    {
        cellResultExchange.sprite = cellEmpty;
        cellResultTextExchange.text = string.Empty;
        GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("itemsMainTrader");
        for (int i = 0; i < gameObjects.Length; i++)
        {
            if (gameObjects[i].name == DELEETE_LIST)
            {
                Destroy(gameObjects[i]);
            }
        }
    }
    
    /// <summary>
    /// Receives the clicked row's result sprite and amount text, then re-checks every row. countCost
    /// is the row's required amount and countResult its result amount, with blank read as 1. If the
    /// result is at least the cost, the row is rescaled to trade the whole primary amount; the
    /// result cell then shows the selected row's amount as rescaled.
    /// </summary>
    public void ClickListGetChange(Sprite image, string textResultEnchange)
    {
        
        GameObject[] gameObjectList = GameObject.FindGameObjectsWithTag("itemsMainTrader");
        bool isSelected = false;
        foreach(var row in gameObjectList)
        {
            var choice = row.transform.Find("ImageOne2");
            var choiceImage = choice.GetComponent<Image>();
            var costText = choice.Find("CellSecondary0").Find("ImageCellSecondary0").Find("TextCellSecondary0").GetComponent<TextMeshProUGUI>();
            var buttonResultRow = choice.Find("ButtonResult");
            var button = buttonResultRow.GetComponent<Button>();
            var buttonText = buttonResultRow.Find("buttonText").GetComponent<TextMeshProUGUI>();
            var resultCell = choice.Find("CellResult").Find("ImageCellResult");
            
            var resultImage = resultCell.GetComponent<Image>();
            var resultText = resultCell.Find("TextCellResult").GetComponent<TextMeshProUGUI>();

            int countCost = costText.text == string.Empty ? 1 : int.Parse(costText.text);
            int countResult = resultText.text == string.Empty ? 1 : int.Parse(resultText.text);
            int count = int.Parse(cellSecondarysText[0].text);

            // This is integer division. With countCost 1, countResult 5 and a primary amount of 3,
            // rate is 5 and the row becomes 3 for 15. A recipe needing 3 with a blank result gives
            // 0, so its amounts stay unchanged.
            int rate = countResult / countCost;

            if (rate >= 1)
            {
                costText.text = cellSecondarysText[0].text;
                resultText.text = (rate * count).ToString();

                countCost = int.Parse(costText.text);
            }

            // A row is enabled only when the primary cell holds at least the row's required
            // amount.
            if(count < countCost)
            {
                ButtonUpdateVisualPointClick(button, buttonText, "Недоступно", false);
                choiceImage.color = Color_UI.ColorChangeTraderBlocked;
            }
            else
            {
                ButtonUpdateVisualPointClick(button, buttonText, "Выбрать", true);
                choiceImage.color = Color_UI.ColorChangeTraderUnblocked;
            }

            row.GetComponent<Image>().color = Color_UI.ColorChangeTraderSelected;
            // An enabled row whose result sprite is the clicked one becomes the selection. If
            // several rows match, the last one checked sets the stored values.
            if (image == resultImage.sprite && choiceImage.color == Color_UI.ColorChangeTraderUnblocked)
            {
                ButtonUpdateVisualPointClick(button, buttonText, "Выбрано", true);
                choiceImage.color = Color_UI.ColorChangeTraderSelected;
                row.GetComponent<Image>().color = Color_UI.ColorChangeTraderImageActiveOn;
                imageSelectedStatic = image.name;
                textSelectedStatic = countCost.ToString();
                // The deal gives the row's result amount as rescaled above.
                textResultEnchange = resultText.text;
                isSelected = true;
            }
            
        }
        // If no enabled row matches, the selection is cleared, and TraderChangePointClick then
        // returns at once.
        if (!isSelected)
        {
            cellResultExchange.sprite = cellEmpty;
            cellResultTextExchange.text = string.Empty;
            imageSelectedStatic = cellEmpty.name;
            textSelectedStatic = string.Empty;
        }
        else
        {
            cellResultExchange.sprite = image;
            cellResultTextExchange.text = textResultEnchange;
        }

    }


    private void ButtonUpdateVisual(string text, bool isInteractive)
    {

        buttonResult.interactable = isInteractive;
        buttonResultText.text = text;
    }
    private void ButtonUpdateVisualPointClick(Button button, TextMeshProUGUI textBut, string text, bool isInteractive)
    {
        button.interactable = isInteractive;
        textBut.text = text;

    }

    /// <summary>
    /// Carries out the stored deal by subtracting its amount from the primary cell. If the cell is
    /// emptied, a money deal adds the shown total to PlayerCharacter.Money, and the result sprite
    /// name goes to trigger 0 with slot 0 and the shown result amount (blank read as 1), so a
    /// one-for-one row that took the whole stack gives as many. Otherwise the item result goes to
    /// the trigger's Off, and the rows are re-checked for the smaller amount. A deal that empties
    /// the cell clears the selection, so a further click does nothing.
    /// </summary>
    public void TraderChangePointClick()
    {
        if(string.IsNullOrEmpty(textSelectedStatic)) { return; }


        // For example, 10 in the cell with 3 selected leaves 7. A count of 3 with 3 selected
        // leaves 0 and takes the branch below.
        int count = int.Parse(cellSecondarysText[0].text) - int.Parse(textSelectedStatic);

        cellSecondarysText[0].text = count.ToString();

        

        if(count <= 0)
        {
            if (imageSelectedStatic == kulta.name)
            {

                if (int.TryParse(cellResultTextExchange.text, out int resultText))
                {
                    Debug.Log("сколько взял = " + resultText);
                    PlayerCharacter.Money += resultText;
                    Debug.Log("После получения(вся прибыль) = " + PlayerCharacter.Money);
                }
                else
                {
                    Debug.LogWarning("Ужас - формат денег неверный");
                }
                
            }
            
            triggerDropTrader[0].InventoryEnchangeOff(0, cellResultTextExchange.text == string.Empty ? 1 : int.Parse(cellResultTextExchange.text), imageSelectedStatic);
            textSelectedStatic = string.Empty;
            return;
        }
        
        // The ItemInfo is found by sprite name so ClickListGetChange gets the sprite object. If
        // nothing matches, only the count change above remains.
        foreach (var itemInfo in itemInfos)
        {
            if (itemInfo.Img.name == imageSelectedStatic)
            {
                
                triggerDropTrader[0].Off(0, 1, imageSelectedStatic);
                
                ClickListGetChange(itemInfo.Img, string.Empty);

                return;
            }
        }
    }

}
