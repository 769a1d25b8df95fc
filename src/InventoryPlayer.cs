using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.UI;
using System.Collections.Generic;
using Unity.VisualScripting;

/// <summary>
/// Drives the player's grid plus the slots of a nearby chest. Cells 0..maxCountPlayer-1 belong to
/// the player and the cells after them to the chest, so with the defaults the grid has 20 + 8 = 28
/// cells.
/// </summary>
public class InventoryPlayer : MonoBehaviour
{
    //кол-во максимальных ячеек игрока 
    [Header("Кол-во максимальных ячеек игрока (20): ")]
    public int maxCountPlayer = 20;
    //кол-во максимальных ячеек внутри сундука
    private int maxCountChest = 8;
    //максимальное кол-во:
    [System.NonSerialized]
    public int maxCount;
    [Header("Макс. кол-во предметов по умолчанию (20)")]
    public int MaxCountObject = 20;
    //загрузка всех предметов игрока и сундуков
    [System.NonSerialized]
    public ItemInventoryList[] allItemInventoryList;
    //подключенный лист к инвентарю
    [System.NonSerialized]
    [Header("Индекс: Подключенный лист ")]
    public int IDLIST;
    //все предметы игрока
    private ItemInfo[] allItemInfo;
    //компоненты: объекты
    [SerializeField]
    public GameObject InterfaceIconI;
    [SerializeField]
    public GameObject InterfaceIconE;
    //инвентарь
    private List<ItemInventoryObject> itemInventory;
    //объект отображения инвентаря
    [Header("Объект: Ячейки")]
    public GameObject gameObjShow;
    private Inventory[] inventory;
    //_____
    [Header("Объект: Инвентарь")]
    public GameObject InventoryMainObject; //объект сетки
    //Сундук
    [Header("Объект: Инвентарь сундука\n(блокировка в выключенном режиме)")]
    public GameObject backGroundChest; //объект сундук
    //камера для движение объекта
    [Header("Камера для передвижение предметов")]
    public Camera cam;
    //event для получение информации о текущем объекте
    [Header("EventSystem для отслеживания выделенного предмета")]
    public EventSystem es;
    //текущий номер ячейки
    private int currentID;
    //текущий объект элемент 
    private ItemInventoryObject currentItem;
    //для перемещения объекта
    [Header("Объект, который запоминает свой-во объекта")]
    public RectTransform movingObject;
    [Header("Небольшая корректировка")]
    public Vector3 offset;
    //индекс перебора
    private int i;
    //инициализация ячейки
    public void InitCurrentID(int id)
    {
        // Only indexes of player cells are accepted. Any other value, chest cells included, resets
        // the selection to -1.
        if (id < 0 || id > maxCountPlayer - 1)
        {
            // -1 means nothing is picked up. Update, SelectObject and MoveObject all branch on
            // this value.
            currentID = -1;
            return;
        }

        // A valid id also makes Update call MoveObject every frame instead of UpdateInventory.
        currentID = id;
    }
    //получить ячейку
    public int GetCurrentID()
    {
        return currentID;
    }
    //вернуть инвентарь
    public List<ItemInventoryObject> GetItemInventory()
    {
        return itemInventory;
    }
    //передача информации
    public void SetCurrentItem(ItemInventoryObject itemInventoryObject)
    {
        currentItem = itemInventoryObject;
    }
    //получить информацию о текущем предмете
    public ItemInventoryObject GetCurrentItem()
    {
        return currentItem;
    }
    //начальная инициализация
    void Start()
    {
        // This shared loop index must start at zero, because OnTriggerEnter2D uses it as the cell
        // to fill and resets it when done.
        i = 0;
        currentID = -1;
        //кол-во максимальных ячеек
        maxCount = maxCountPlayer + maxCountChest;
        //загрузить данные об предметах игрока
        allItemInventoryList = Resources.LoadAll<ItemInventoryList>("Item/ItemInventory");
        // The list starts empty, so the check below is always true here and the cells are always
        // built in Start.
        itemInventory = new List<ItemInventoryObject>();
        //загрузить данные об каждом предметах
        allItemInfo = Resources.LoadAll<ItemInfo>("Item");
        //загрузка инвентаря
        inventory = Resources.LoadAll<Inventory>("Inventory");
        //нету ли 
        if(itemInventory.Count == 0)
        {
            //графическое отображение
            AddGraphics();
            //отключение объект отображение ячейки
            gameObjShow.SetActive(false);
            //включение фона сундука
            backGroundChest.SetActive(true);
        }
        //обновление инвентаря
        UpdateInventory();
    }
    //включение иконки предико E
    private void IntIconE(bool isShown)
    {
        // The two icons are shown as exclusive opposites, so exactly one of them is ever active.
        InterfaceIconE.SetActive(isShown);
        InterfaceIconI.SetActive(!isShown);
    }
    //игрок зашел в объект триггер
    void OnTriggerEnter2D(Collider2D col)
    {
        // Chest data is matched by the collider's object name against each ChestInfos name. A
        // chest with no matching entry fills no cells but still unlocks the chest panel.
        if (col.tag == "Chest")
        {
            IntIconE(true);
            //поиск по объекту сундуку
            foreach (ItemInventoryList item in allItemInventoryList)
            {
                //равен ли имена я перепроверяю
                if (col.name == item.ChestInfos.name)
                {
                    //запоминаю индекс
                    IDLIST = item.IDLIST;
                    //запонимаю макс.кол-во ячеек
                    allItemInventoryList[IDLIST].Filling(maxCount);
                    //пошел поиск по списка
                    foreach (var items in item.ItemInventoryLists)
                    {
                        //добавить объект
                        AddItem(i, items.ItemObject, items.Count);
                        //увеличить индекс перебора
                        i++;
                    }
                }
            }
            //обнуление индекса перебора
            i = 0;
            //выкл. блокировка фона инвентаря
            backGroundChest.SetActive(false);
        }
    }
    //обновление инвентаря
    public void InventoryUpdateVisual()
    {
        // This local hides the field i, so this refresh does not disturb the counter used by
        // OnTriggerEnter2D.
        int i = 0;
        // Only list 0 is sized here, to the player's cell count. The cells are then refilled in
        // order from the first Inventory asset.
        allItemInventoryList[0].Filling(maxCountPlayer);
        foreach (var item in inventory[0].InventoryList)
        {
            AddItem(i,item.ItemObject,item.Count);
            i++;
        }
    }
    //игрок вышел из объекта триггера
    void OnTriggerExit2D(Collider2D col)
    {
        // On leaving, list IDLIST is written back into inventory[0] and then trimmed back to the
        // player's cell count. This relies on IDLIST still holding the value set on entry; then
        // the bag goes back to the player's own list 0.
        if (col.tag == "Chest")
        {
            //блокировка фона
            backGroundChest.SetActive(true);
            //заполнение предметами инвентаря
            inventory[0].FillingInventory(allItemInventoryList[IDLIST].ItemInventoryLists);
            //обновить инвентарь
            allItemInventoryList[IDLIST].Remove(maxCountPlayer);
            IDLIST = 0;
            IntIconE(false);
        }
    }
    /// <summary>
    /// While an item is held, only the drag position updates. Otherwise every cell's text and
    /// sprite are redrawn each frame.
    /// </summary>
    public void Update()
    {
        //если, текущая ячейка не пустая
        if (currentID != -1)
        {
            //активировать движения объекта
            MoveObject();
        }
        else
        {
            //обновление инвентаря
            UpdateInventory();
        }
    }
    //добавление графическое 
    public void AddGraphics()
    {
        //цикл
        for(int i = 0;i< maxCount; i++)
        {
            //создание объекта
            GameObject item = Instantiate(gameObjShow, InventoryMainObject.transform);
            //имя 
            item.name = i.ToString();
            //создание ячейки
            ItemInventoryObject obj = new ItemInventoryObject();
            //передать объект
            obj.itemGameObj = item;
            //вернуть трансформацию
            RectTransform rectTransform = item.GetComponent<RectTransform>();
            //задать позиция ячейки
            rectTransform.localPosition = new Vector3(0f, 0f, 0f);
            //задать масштаб ячейки
            rectTransform.localScale = new Vector3(1f, 1f, 1f);
            //задать масштаб картинки объекту
            item.GetComponentInChildren<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            //задать Event Manager на нажатие ячейки объекта
            item.GetComponent<Button>().onClick.AddListener(() => SelectObject());
            //добавление в список ячейки
            itemInventory.Add(obj);
        }
    }
    //добавление предмета
    //id ячейки, предмет, кол-во
    public void AddItem(int id, ItemInfo itemInfo, int count)
    {
        //передача id предмета
        int idItem = itemInfo.Id;
        //сама картинка
        Sprite img = itemInfo.Img;
        //проверка: если кол-во при выводе 0, обнуляю картинку на пустой предмет
        if (count <= 0)
        {
            // A count of zero or less turns the cell into item 0 and shows item 0's sprite. Item 0
            // therefore has to be the first asset loaded from "Item".
            idItem = 0;
            count = 0;
            img = allItemInfo[0].Img;
        }
        //передаю id предмета
        itemInventory[id].idInventory = idItem;
        //кол-во предметов
        itemInventory[id].count = count;
        //картинка предмета
        itemInventory[id].itemGameObj.GetComponent<Image>().sprite = img;
        //проверка
        if (count > 1 && idItem != 0){
            //передать кол-во предметов в случае, когда кол-во больше 1-цы
            itemInventory[id].itemGameObj.GetComponentInChildren<TextMeshProUGUI>().text = count.ToString();
            // A count label appears only for stacks larger than one that hold a real item.
            return;
        }
        //в случае обратном обнулить текст
        itemInventory[id].itemGameObj.GetComponentInChildren<TextMeshProUGUI>().text = "";
    }
    //добавление предмета
    //id ячейки, предмет
    public void AddInventoryItem(int id, ItemInventoryObject itemInventoryObject)
    {
        //передача id предмета
        int idItem = itemInventoryObject.idInventory;
        //кол-во предметов в ячейке
        int count1 = itemInventoryObject.count;
        //проверка: если кол-во при выводе 0, обнуляю картинку на пустой предмет
        if (count1 <= 0)
        {
            // Unlike AddItem, the sprite comes from allItemInfo indexed by item id. This assumes
            // each item's Id equals its position in that array.
            idItem = 0;
            count1 = 0;
        }
        //передаю id предмета
        itemInventory[id].idInventory = idItem;
        //кол-во предметов
        itemInventory[id].count = count1;
        //картинка предмета
        itemInventory[id].itemGameObj.GetComponent<Image>().sprite = allItemInfo[idItem].Img;
        //проверка
        if (itemInventoryObject.count > 1 && itemInventoryObject.idInventory != 0)
        {
            //передать кол-во предметов в случае, когда кол-во больше 1-цы
            itemInventory[id].itemGameObj.GetComponentInChildren<TextMeshProUGUI>().text = count1.ToString();
            return;
        }
        //в случае обратном обнулить текст
        itemInventory[id].itemGameObj.GetComponentInChildren<TextMeshProUGUI>().text = "";
    }
    //добавление предмета в лист инвентаря без передачи id в предмете
    public bool AddInventoryItemFreeSlot(ItemInfo itemInfo, int count)
    {
        //обновление инвентаря
        InventoryUpdateVisual();
        //сортировка
        InventorySorting();
        //перебор
        for(int i = 0; i < maxCountPlayer; i++)
        {
            //обнуляю, при получение 0
            if(itemInventory[i].idInventory == 0)
            {
                //создаю новый объект
                ItemInventoryObject itemInventoryObject = new ItemInventoryObject();
                //обновляю информацию
                itemInventoryObject.idInventory = itemInfo.Id;
                // The cell's existing GameObject is reused, so the numeric name used as its index
                // is kept.
                itemInventoryObject.count = count;
                itemInventoryObject.itemGameObj = itemInventory[i].itemGameObj;
                //добавляю предмет
                AddInventoryItem(i, itemInventoryObject);
                //обновляю значение в ячейке
                allItemInventoryList[0].UpdateValues(i, itemInventoryObject, allItemInfo);
                return true;
            }
        }
        // False means all maxCountPlayer player cells were taken after sorting, so nothing was
        // added.
        return false;
    }
    /// <summary>
    /// First tops up partial stacks of the same item in cell order, then puts any remainder into
    /// the first empty cell. Example with MaxCountObject 20: a stack of 15 plus 10 is capped at 20,
    /// and the 5 left over go to an empty cell.
    /// </summary>
    public void SearchForSameItem(ItemInfo item, int count)
    {
        //перебор
        for(int i = 0; i < maxCount; i++)
        {
            //проверка: равен ли id предмета, на объект инвентаря, кол-во объектов меньше, чем объект
            if (itemInventory[i].idInventory == item.Id && itemInventory[i].count < item.MaxCountObject)
            {
                //обновление значения
                itemInventory[i].count += count;
                // The backing list IDLIST is changed in step with the visible cell so the two stay
                // equal.
                allItemInventoryList[IDLIST].ItemInventoryLists[i].Count += count;
                //проверка: есть ли избыток
                if (itemInventory[i].count > item.MaxCountObject)
                {
                    // The overflow becomes the amount still to place, and later partial stacks
                    // take it.
                    count = itemInventory[i].count - item.MaxCountObject;
                    itemInventory[i].count = item.MaxCountObject;
                    allItemInventoryList[IDLIST].ItemInventoryLists[i].Count = item.MaxCountObject;
                }
                else
                {
                    count = 0;
                    // Setting the index to maxCount stops the loop once everything has been
                    // placed.
                    i = maxCount;
                }
            }
        }
        //если избыток, происходит деление ячейка
        if(count > 0)
        {
            for(int i = 0; i < maxCount; i++)
            {
                //поиск пустых ячеек
                if(itemInventory[i].idInventory == 0)
                {
                    AddItem(i, item, count);
                    // The backing list IDLIST takes the remainder too, like the stacks above.
                    allItemInventoryList[IDLIST].UpdateValues(i, itemInventory[i], allItemInfo);
                    // Only the first empty cell gets the remainder. If there is none, the
                    // remainder is not placed anywhere.
                    i = maxCount;
                }
            }
        }
    }
    //выбрать предмета и переместить его в другой элемент
    public void SelectObject()
    {
        //проверка: если ячейка пустая
        if (currentID == -1)
        {
            //найти ячейку
            currentID = int.Parse(es.currentSelectedGameObject.name);
            
            //проверка: если ячейка не пустая
            if (itemInventory[currentID].idInventory != 0)
            {
                //передать предмет
                currentItem = CopyInventoryItem(itemInventory[currentID]);
                //активировать движение объекта
                movingObject.gameObject.SetActive(true);
                //замена спрайт-картинки
                movingObject.GetComponent<Image>().sprite = allItemInfo[currentItem.idInventory].Img;
                //очистка предмета игрока
                AddItem(currentID, allItemInfo[0], 0);
            }
            else
            {
                //обнуление ID ячейки
                currentID = -1;  
            }
        }
        else
        {
            // These are the target cell and its matching entry in list IDLIST, found by the same
            // index.
            ItemInventoryObject selectionItem = itemInventory[int.Parse(es.currentSelectedGameObject.name)]; //выделенный объект из инвентаря
            ItemInventoryInfo selectedObject = allItemInventoryList[IDLIST].ItemInventoryLists[int.Parse(es.currentSelectedGameObject.name)]; //выделенный объект из листа в списке
            //проверка
            if (currentItem.idInventory != selectionItem.idInventory)
            {
                //происходит перезапись
                //передаем пустую ячейку предмета игроку: пустая
                //доступный объект
                AddInventoryItem(currentID, selectionItem);
                //обновление значений
                allItemInventoryList[IDLIST].UpdateValues(currentID, selectionItem, allItemInfo);
                //передача предмета в иконку игрока
                //currentItem - текущий предмета из игрока
                //выделенный объект 
                InventoryElementVisualAdd(IDLIST,int.Parse(es.currentSelectedGameObject.name),currentItem);
            }
            else
            {
                //передаем ID предмета
                MaxCountObject = allItemInfo[currentItem.idInventory].MaxCountObject;
                //проверка
                if (selectionItem.count + currentItem.count <= MaxCountObject)
                {
                    //выбранный объект будет равен объект из ячейки + объект перезаписи
                    selectionItem.count += currentItem.count;
                    //обнуляю перезаписанную ячейку
                    allItemInventoryList[IDLIST].Clear(currentID, allItemInfo);
                    //обновляем значение для окончательного списка
                    selectedObject.Count += currentItem.count;
                }
                else
                {
                    //обновляю список информации (ячейки) у предмета (инвентарь), объект = выбранный предмет объект + объект перезаписи - макс. кол-во объектов
                    AddItem(currentID, allItemInfo[selectionItem.idInventory], selectionItem.count + currentItem.count - MaxCountObject);
                    //обновляю значения
                    allItemInventoryList[IDLIST].Replace(currentID, selectionItem.count + currentItem.count - MaxCountObject);
                    //обновляю ячейку у выбранного объект сетки ячеек
                    selectionItem.count = MaxCountObject;
                    //обновление значения для окончательного списка
                    selectedObject.Count = MaxCountObject;
                }
                //обновляю элемент отображения предмета
                selectionItem.itemGameObj.GetComponentInChildren<TextMeshProUGUI>().text = selectionItem.count.ToString();
            }
            //обнуление индекса ячейки
            currentID = -1;
            //движение объекта
            movingObject.gameObject.SetActive(false);
        }
    }
    //добавление предмета в отображение
    public void InventoryElementVisualAdd(int idList,int idListInventory,ItemInventoryObject currentItems)
    {
        //обновление значений
        AddInventoryItem(idListInventory, currentItems);
        //обновление значения
        allItemInventoryList[idList].UpdateValues(idListInventory, currentItems, allItemInfo);
    }
    //движение объекта
    public void MoveObject()
    {
        //получить позицию мыши
        Vector3 pos = Input.mousePosition + offset;
        //ограничить его в расстоянии до игрока
        pos.z = InventoryMainObject.GetComponent<RectTransform>().position.z;
        //перезаписать позицию предмета
        movingObject.position = cam.ScreenToWorldPoint(pos);
    }
    //копирование данных
    public ItemInventoryObject CopyInventoryItem(ItemInventoryObject old)
    {
        //создаем новый объект
        return new ItemInventoryObject
        {
            //передаем данные
            idInventory = old.idInventory,
            itemGameObj = old.itemGameObj,
            count = old.count
        };
    }
    //копирование данных
    public ItemInventoryObject CopyInventoryItemWithTrader(ItemInventoryInfo old)
    {
        //создаем новый объект
        return new ItemInventoryObject
        {
            //передаем данные
            idInventory = old.IdInventory,
            itemGameObj = old.ItemObject.GameObject(),
            count = old.Count
        };
    }
    //обновление инвентаря
    public void UpdateInventory()
    {
        //перебор ячеек
        for (int i = 0; i < maxCount; i++)
        {
            //изменение текста
            if(itemInventory[i].idInventory != 0 && itemInventory[i].count > 1)
            {
                // Mirrors the label rule in AddItem: numbers are shown only for real items with
                // more than one in the stack.
                itemInventory[i].itemGameObj.GetComponentInChildren<TextMeshProUGUI>().text = itemInventory[i].count.ToString();
            }
            else
            {
                itemInventory[i].itemGameObj.GetComponentInChildren<TextMeshProUGUI>().text = "";
            }
            //присваивание картинки в ячейке
            itemInventory[i].itemGameObj.GetComponent<Image>().sprite = allItemInfo[itemInventory[i].idInventory].Img;
        }
    }
    //сортировка
    public void InventorySorting()
    {
        //лист предметов в ячейках
        List<ItemInventoryObject> items = new List<ItemInventoryObject>();
        //обход по листу предметов
        foreach (ItemInfo item in allItemInfo)
        {
            //обход листа ячеек
            for (int j = 0; j < maxCountPlayer; j++)
            {
                //проверка: равен ли id предмета id объекта ячейке
                if (item.Id == itemInventory[j].idInventory)
                {
                    //проверка: объекта не равен максимальному значению
                    if (itemInventory[j].count != item.MaxCountObject)
                    {
                        //добавление листа ячейке
                        items.Add(itemInventory[j]);
                    }
                }
            }
            //допустимый индекс
            for (int i = 0; i < items.Count - 1; )
            {
                //получение кол-во предмета
                int buffer = items[i + 1].count;
                //проверка, если сложение списков будет равно или меньше объекта из листа ячеек
                if (items[i].count + buffer <= item.MaxCountObject)
                {
                    //запись предмета
                    items[i].count += buffer;
                    // This takes the whole of buffer, so the next stack always drops to zero here
                    // and is emptied.
                    items[i + 1].count -= buffer;
                    //проверка: если имеется избыток
                    if (items[i+1].count <= 0)
                    {
                        //обнуление
                        items[i + 1].idInventory = 0;
                        //обновление иконки
                        allItemInventoryList[IDLIST].UpdateValues(int.Parse(items[i+1].itemGameObj.name), items[i + 1], allItemInfo);
                        //удаление объекта по индексу из листа
                        items.RemoveAt(i + 1);
                    }
                }
                else
                {
                    //если объекта будет избыток, то обновляем значение объекта из ячейки инвентаря 
                    buffer = item.MaxCountObject - items[i].count;
                    //жесткая запись
                    items[i].count = item.MaxCountObject;
                    //обновление значения объекта из ячейки, где будет избыток
                    items[i + 1].count -= buffer;
                }
                //обновление перебора
                if (items[i].count < item.MaxCountObject)
                {
                    // Restarting from 0 keeps pouring into the same first stack until it is full,
                    // because emptied stacks are removed from the list.
                    i = 0;
                }else
                {
                    // Moves on only once the current stack has reached the item's limit.
                    i += 1;
                }
            }
            //подавление объекта в текущий лист
            for(int i = 0; i < items.Count; i++)
            {
                // Stacks that were emptied were already written back and removed, so only the
                // surviving stacks are written here.
                allItemInventoryList[IDLIST].UpdateValues(int.Parse(items[i].itemGameObj.name), items[i], allItemInfo);
            }
            //очистка листа
            items.Clear();
        }
    }
}
//класс объект информации об ячейки инвентаря игрока
public class ItemInventoryObject
{
    //id предмета
    public int idInventory;
    //объект игра
    public GameObject itemGameObj;
    //кол-во предметов
    public int count;
}
