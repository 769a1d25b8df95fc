using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

//класс для отображения информации в окне, чтобы не создавать несколько окон
public class ZoneItem : MonoBehaviour
{
    //тэг объекта
    private string itemTag = "ItemsWorld";
    //отображение
    //content окоо, где будет отображаться информация
    [Header("GameObject отображения объекта в зоне")]
    [SerializeField]
    private GameObject contentItem;
    //canvas окна
    [Header("Canvas отображения объекта при попадание в зону")]
    [SerializeField]
    private Canvas itemWorldEnter;
    /// <summary>
    /// Colliders are stored, so the rows and the scroll code fetch ItemWorld from them.
    /// </summary>
    [Header("List отображения объекта в зоны")]
    [SerializeField]
    //объекты лист
    private List<Collider2D> itemObject = new List<Collider2D>();
    //проверка на триггер
    private bool isTrigger;
    //информация о предмете отображения
    private ItemWorld selectedItemWorld;
    //проверка на включенное состояние, предметов рядом
    public bool isItemWorldEnter()
    {
        return itemWorldEnter.gameObject.activeSelf;
    }
    //получить весь лист объектов
    public List<Collider2D> GetItemObjectList()
    {
        return itemObject;
    }
    //получить объект предмета информации
    public ItemWorld GetItemWorld()
    {
        return selectedItemWorld;
    }
    //установить информацию о объекте в окне
    public void SetItemWorld(ItemWorld itemWorld)
    {
        selectedItemWorld = itemWorld;
    }
    //физика окружения
    private void Update()
    {
        //проверка
        if (itemObject.Count != 0 && isTrigger)
        {
            //обработка
            //удаление старых предметов окружения
            foreach (GameObject obj in GameObject.FindGameObjectsWithTag("ItemsEnter"))
            {
                // Destroy is deferred to the end of the frame, so during this frame the old rows
                // still exist alongside the new ones.
                Destroy(obj);
            }
            //создание всех объект предметов
            for (int i = 0; i < itemObject.Count; i++)
            {
                //создание объекта
                GameObject item = Instantiate(ItemAssets.Instance.pfItemEnter.gameObject, contentItem.transform);
                //занесение объекта из листа объекта
                ItemWorld itemWorld = itemObject[i].GetComponent<ItemWorld>();
                //обнуление картинки
                item.transform.Find("ImageBack").GetComponent<Image>().color = Color_UI.ColorItemInfoNotActive;
                //проверка на 0-вой элемент
                if(i == 0)
                {
                    //раскрасить
                    item.transform.Find("ImageBack").GetComponent<Image>().color = Color_UI.ColorItemInfoActive;
                    //задать ноль-вой элемент
                    SetItemWorld(itemObject[0].GetComponent<ItemWorld>());
                }
                //изображение предмета - для отображения объекта в окне
                //изображение
                item.transform.Find("ImageItem").GetComponent<Image>().sprite = itemWorld.GetItem().Img;
                //размер
                item.transform.Find("TextItem").GetComponent<TextMeshProUGUI>().text = itemWorld.GetText();
                //имя
                item.transform.Find("TextItemName").GetComponent<TextMeshProUGUI>().text = itemWorld.GetItem().Name;
                //index объекта
                item.transform.Find("N").GetComponent<TextMeshProUGUI>().text = i.ToString();

            }
            //правка
            isTrigger = false;
        }
    }
    //когда, заходит в объект

    private void OnTriggerEnter2D(Collider2D collider)
    {
        //проверка на предмет тэга
        if(collider.gameObject.tag == itemTag)
        {
            //включить canvas
            itemWorldEnter.gameObject.SetActive(true);
            //добавление в список
            itemObject.Add(collider);
            //проверка на триггер
            isTrigger = true;
        }
    }
    //когда, выходит из объекта
    private void OnTriggerExit2D(Collider2D collider)
    {
        //проверка на предмет тэга
        if (collider.gameObject.tag == itemTag)
        {
            //удаление из списка входящий объект
            itemObject.Remove(collider);
            //проверка на триггер
            isTrigger = true;
            //проверка: если в списке ничего не будет находится
            if(itemObject.Count == 0)
            {
                //деактивировать окошко для вывода
                itemWorldEnter.gameObject.SetActive(false);
            }
        }
    }
}
