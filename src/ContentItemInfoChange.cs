using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Scrolling moves the nearby-items list and shifts the highlighted row by one per scroll notch.
/// </summary>
public class ContentItemInfoChange : MonoBehaviour, IScrollHandler
{
    //content окно, что содержит объекты
    [SerializeField] 
    private RectTransform content;
    //сдвижка сообщения
    private int scrollSensitivity = 20;
    [SerializeField]
    private ZoneItem zoneItemPlayer;
    //скролл мыши
    public void OnScroll(PointerEventData eventData)
    {
        //проверка, какое направление крутит мышь - 1 или -1
        int direction = (int)Input.mouseScrollDelta.y;
        //при прокрутке мыши, сдвигается окно
        content.localPosition -= new Vector3(0f, scrollSensitivity * direction);
        //обход по окнам
        //передача объекта
        GameObject[] itemEnter = GameObject.FindGameObjectsWithTag("ItemsEnter");
        //проход цикла
        for (int i = 0; i < itemEnter.Length; i++)
        {
            //проверка: активно ли окошко предмета
            if(itemEnter[i].transform.Find("ImageBack").GetComponent<Image>().color == Color_UI.ColorItemInfoActive)
            {
                //передача индекса окна таблицы
                int valueItemEnter = int.Parse(itemEnter[i].transform.Find("N").GetComponent<TextMeshProUGUI>().text);
                //сдвиг индекса
                valueItemEnter -= direction;
                // The new row index is clamped to 0..rowCount-1. Example: 3 rows, index 2,
                // scrolling down by 1 gives 3, which is clamped to 2.
                if(valueItemEnter <= 0)
                {
                    valueItemEnter = 0;
                }else if (valueItemEnter >= itemEnter.Length)
                {
                    valueItemEnter = itemEnter.Length - 1;
                }
                //перезапись изображения - делает не активным ->
                itemEnter[i].transform.Find("ImageBack").GetComponent<Image>().color = Color_UI.ColorItemInfoNotActive;
                //перезапись изображения - делает активным
                // The rows come in no set order, so the row to highlight is the one labelled with
                // the new index, the same index that picks the item below.
                System.Array.Find(itemEnter, row => row.transform.Find("N").GetComponent<TextMeshProUGUI>().text == valueItemEnter.ToString()).transform.Find("ImageBack").GetComponent<Image>().color = Color_UI.ColorItemInfoActive;
                //перезапись значения отображения
                ItemWorld itemWorld = zoneItemPlayer.GetItemObjectList()[valueItemEnter].GetComponent<ItemWorld>();
                //передача данных в объект
                zoneItemPlayer.SetItemWorld(itemWorld);
                // Only one row is expected to be highlighted, so the search stops at the first
                // match.
                break;
            }
        }
    }
}
