using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.Events;

/// <summary>
/// Shows an item's details panel near a hovered cell and hides it when the pointer leaves.
/// </summary>
public class MouseEnterAndExitItemInfo : MonoBehaviour, IPointerExitHandler,IPointerEnterHandler
{
    public UnityEvent onPointerEnter;
    public UnityEvent onPointerExit;
    //canvas информации об предмете
    [Header("Canvas: Информация об объекте")]
    [SerializeField]
    private Canvas canvasItemInfo;
    //изображение
    [Header("Image: Изображение")]
    [SerializeField]
    private Image imageItem;
    //текст имени предмета
    [Header("Текст: Имя предмета")]
    [SerializeField]
    private TextMeshProUGUI textItemName;
    //текст описания предмета
    [Header("Текст: Описание предмета")]
    [SerializeField]
    private TextMeshProUGUI textDesc;
    //текст цены предмета
    [Header("Текст: Цена предмета")]
    [SerializeField]
    private TextMeshProUGUI textPrice;
    //текст кол-во макс. заполнение одной ячейки
    [Header("Текст: Кол-во предмета")]
    [SerializeField]
    private TextMeshProUGUI textMaxCount;
    //текст дополнительной информации
    [Header("Текст: Доп. информация предмета")]
    [SerializeField]
    private TextMeshProUGUI textHelp;
    //погрешность по координатам
    private Vector3 vectorOffset = new Vector3(0.1f, 0.05f, 0f);

    //классы
    //получить всю информацию об всех объектах
    private ItemInfo[] itemsInfo;
    //объект, что будет скрывать информацию
    [Header("Sprite: Предмет не выбран")]
    [SerializeField]
    private Sprite cellEmpty;

    /// <summary>
    /// The item table is loaded on Start, so a hover before Start has run has no data to search.
    /// </summary>
    private void Start()
    {
        //получение объектов
        itemsInfo = Resources.LoadAll<ItemInfo>("Item");
    }
    //наведение мышкой
    public void OnPointerEnter(PointerEventData eventData)
    {
        //проверка: если ячейка не равна пустой
        if (GetComponent<Image>().sprite != cellEmpty)
        {
            //добавление погрешности
            //передача координат: устанавливаем координаты объекта canvas, чтобы от получить координаты ячейки
            canvasItemInfo.GetComponent<RectTransform>().position = eventData.pointerEnter.GetComponent<RectTransform>().position + vectorOffset;
            // The item is found by comparing sprites. Two items sharing one sprite would show the
            // details of the first one found.
            foreach (ItemInfo item in itemsInfo)
            {
                if (item.Img == GetComponent<Image>().sprite)
                {
                    //передача информации
                    //изображение
                    imageItem.sprite = item.Img;
                    //имя предмета
                    textItemName.text = item.Name;
                    //информация предмета
                    textDesc.text = item.Info;
                    //цена предмета
                    textPrice.text = item.PriceKulta.ToString();
                    //кол-во в ячейки (стак)
                    textMaxCount.text = item.MaxCountObject.ToString();
                    //доп-ая информация
                    string text = "";
                    //проверка, какие параметры у объекта
                    switch (item.TypeHelp)
                    {
                        // The text depends on TypeHelp. Types not listed here, including None,
                        // show no extra line.
                        case ItemInfo.TypeHelps.Helth:
                            text = string.Format("Восстанавливает {0} пунктов здоровья", item.Help);
                            break;
                        case ItemInfo.TypeHelps.HelthProc:
                            text = string.Format("Восстанавливает {0}% здоровья", item.Help);
                            break;
                        case ItemInfo.TypeHelps.Mana:
                            text = string.Format("Восстанавливает {0} маны", item.Help);
                            break;
                        case ItemInfo.TypeHelps.ManaProc:
                            text = string.Format("Восстанавливает {0}% маны", item.Help);
                            break;
                        default:
                            text = string.Empty;
                            break;
                    }
                    textHelp.text = text;
                    break;
                }
            }
            // The panel is shown even if no item matched the sprite, and then it keeps the
            // previous item's texts.
            canvasItemInfo.gameObject.SetActive(true);
        }
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        // Hides the panel on any exit, without checking the cell.
        canvasItemInfo.gameObject.SetActive(false);   
    }
}
