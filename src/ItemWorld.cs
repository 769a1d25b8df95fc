using UnityEngine;
using TMPro;

/// <summary>
/// An item lying in the world, with a sprite and a stack count label.
/// </summary>
public class ItemWorld : MonoBehaviour
{
    //объект предмета
    private ItemInfo itemInfo;
    //отображение кол-во внутри предмета
    private TextMeshPro textMeshPro;
    //отрисовка объекта
    private SpriteRenderer spriteRenderer;

    //запуск игры - задание объекта в игру -----
    public static ItemWorld SpawnItemWorld(Vector3 position, ItemInfo itemInfo, int count)
    {
        //проверка: кол-во 0
        if(count <= 0)
        {
            // Nothing is spawned for a count of zero or less, and callers receive null.
            return null;
        }
        //создание объекта
        Transform transform = Instantiate(ItemAssets.Instance.pfItemWorld, position, Quaternion.identity, ItemAssets.Instance.itemWorldMir);
        //проверка: объект типа хилинга
        transform.localScale = itemInfo.TypeHelp == ItemInfo.TypeHelps.None ? new Vector3(0.5f, 0.5f, 1) : new Vector3(0.2f, 0.2f, 1);
        //вернуть класс ItemWorld
        ItemWorld itemWorld = transform.GetComponent<ItemWorld>();
        //задать предмет
        itemWorld.SetItem(itemInfo);
        //задать информацию изображения
        itemWorld.SetText(count);
        //имя объекта: предмет и количество
        transform.name = string.Format("{0}|{1}", itemInfo.Name, count);
        return itemWorld;
    }
    //--------------------

    //задать ячейке предмет
    public void SetItem(ItemInfo itemInfo)
    {
        //возвращение объекта
        spriteRenderer = GetComponent<SpriteRenderer>();
        this.itemInfo = itemInfo;
        //задать изображение
        spriteRenderer.sprite = itemInfo.Img;
    }
   
    //задаем ячейке информацию
    public void SetText(int count)
    {
        //поиск ячейки
        textMeshPro = transform.Find("Text").GetComponent<TextMeshPro>();
        //проверка: если значения больше 1-цы
        if (count > 1 && itemInfo.MaxCountObject > 1)
        {
            textMeshPro.text = count.ToString();
        }
        else
        {
            //передача пустоты, для не отображения
            textMeshPro.text = string.Empty;
        }
    }
    //вернуть объект предмета
    public ItemInfo GetItem()
    {
        return itemInfo;
    }
    //вернуть данные
    public string GetText()
    {
        // Returns the label text, which is empty for single items. It fails if SetText has not
        // run.
        return textMeshPro.text;
    }

    //уничтожить ячейку объекта
    public void DestroySelf()
    {
        Destroy(gameObject);
    }
}
