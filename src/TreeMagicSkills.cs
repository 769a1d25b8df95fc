/*
 * Runs the magic skill tree screen, where each MagicType except the first enum value maps to a
 * child of ImageTree/Magic named after it. Clicking a node calls EnterMagicInfo, which stores the
 * selected type and image, fills and shows the info canvas, and rebuilds the damage-type icons.
 * ByMagic and UseSlotMagic then act on that stored selection, so they assume a node was entered
 * first. UpdateVisual recolors every node from its slot state and redraws the numbered slot
 * badges.
 */
using static Assets.Characters.Player.PlayerMagic;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TreeMagicSkills : MonoBehaviour
{
    [SerializeField] Canvas canvasMagicInfo;
    [SerializeField] Image imageMagic;
    [SerializeField] TextMeshProUGUI magicName;
    [SerializeField] TextMeshProUGUI magicLevel;
    [SerializeField] TextMeshProUGUI magicDescription;
    [SerializeField] TextMeshProUGUI magicReqirement;
    [SerializeField] TextMeshProUGUI magicRollback;
    [SerializeField] TextMeshProUGUI magicPrice;
    [SerializeField] TextMeshProUGUI magicDebug;
    [SerializeField] GameObject buttonPrice;
    [SerializeField] GameObject buttonUse;
    [SerializeField] Sprite number1;
    [SerializeField] Sprite number2;
    [SerializeField] Sprite number3;
    [SerializeField] Transform pfNumberSlot;

    // Для отображения выбранного скила
    private Image imageMagicType;

    private MagicType magicType;
    private List<MagicType> magicTypes;
    private MagicInfo magicInfo;

    void Start()
    {
        // GetValues returns values in order of their underlying value, so RemoveAt(0) drops the
        // lowest one from the tree.
        magicTypes = System.Enum.GetValues(typeof(MagicType)).Cast<MagicType>().ToList();
        magicTypes.RemoveAt(0);

        magicDebug.text = string.Empty;

        UpdateVisual();
        
        canvasMagicInfo.gameObject.SetActive(false);

        InitLine();
    }

    private void InitLine()
    {
        for (int i = 0; i < magicTypes.Count; i++)
        {
            // Nodes without an ImageLine child are skipped; the line color shows whether the magic
            // is bought.
            Transform transform = this.transform.Find("ImageTree").Find("Magic").Find($"{magicTypes[i]}").Find("ImageLine");
            if (transform != null)
            {
                transform.GetComponent<Image>().color = 
                    isMagicBy(magicTypes[i]) ? Color_UI.ColorMagicSlotIsOccupied : Color_UI.ColorMagicSlotIsNotOccupied;
            }
        }
    }

    public void ExitMagicTree()
    {
        this.gameObject.SetActive(false);
    }

    public void EnterMagicInfo(MagicType type, Image image)
    {
        // The selection is kept in fields because the purchase and slot buttons act on it later.
        SetMagicType(type);
        SetMagicImage(image);

        magicInfo = Info(magicType);

        //visual для картинки в канвасе информации
        //магия не из спрайтов, так что надо брать по-другому!
        imageMagic.sprite = imageMagicType.GetComponent<Image>().sprite;

        InitCanvasMagicInfo(magicInfo);

        canvasMagicInfo.gameObject.SetActive(true);



        //Visual damag magic
        string nameDamageMagia = "ImageDamageInfo";
        // Destroy takes effect at the end of the frame, and these objects are found before the new
        // icons are created, so only the older ones are removed.
        var magiaObj = GameObject.FindGameObjectsWithTag("DamagaMagicTag");
        for (int i = 0; i < magiaObj.Length; i++)
        {
            Destroy(magiaObj[i]);
        }
        // One icon is built for each damage type in the selected magic's map; a type with no
        // sprite keeps its place, but its image is disabled.
        foreach (DamageMagic.MagicInfoType key in magicInfo.DamageMagic.magicInfoTypeAndDamageProc.Keys)
        {
            Transform pfDamageMagic = Instantiate(DamageAssets.Instance.pfDamageMagic, DamageAssets.Instance.damageMagicPosition.position, Quaternion.identity, DamageAssets.Instance.damageMagicPosition);
            pfDamageMagic.name = nameDamageMagia;

            Sprite sprite = DamageMagic.GetSprite(key);
            pfDamageMagic.GetComponent<Image>().sprite = sprite;
            if (sprite == null)
            {
                pfDamageMagic.GetComponent<Image>().enabled = false;
            }
        }
        
    }

    private void InitCanvasMagicInfo(MagicInfo magicInfo)
    {
        magicName.text = magicInfo.Name;
        magicLevel.text = magicInfo.ConditionLevel.ToString();
        magicDescription.text = magicInfo.Description;
        magicReqirement.text = magicInfo.RequirementMana.ToString();
        magicRollback.text = magicInfo.Rollback.ToString();
        magicPrice.text = magicInfo.Price.ToString();
        //кнопка покупки
            //если куплена, то картинка и текст неактивны
        UpdateVisualButtonIsBy(isMagicBy(magicType));
        //кнопка "использовать"
        UpdateVisualButtonIsUse(magicType);
    }

    private void UpdateVisualButtonIsBy(bool isBy) 
    {
        // Once the magic is bought, the price button's image and click handling are both turned
        // off, so it cannot be bought again.
        buttonPrice.GetComponent<Image>().enabled = !isBy;
        buttonPrice.GetComponent<Button>().enabled = !isBy;
        buttonPrice.transform.Find("Text").GetComponent<TextMeshProUGUI>().text = !isBy ? "Купить" : "Куплено";
        // Redraws the node colors and slot badges after a purchase.
        if (isBy) 
        {
            //-----------------------Включаем SLOT с цифрой выбора 
            UpdateVisual();
        }
    }

    private void UpdateVisualButtonIsUse(MagicType type)
    {
        // The label text depends on whether isMagicUse reports the selected magic as in use.
        buttonUse.transform.Find("Text").GetComponent<TextMeshProUGUI>().text = isMagicUse(type) ? "Снять" : "Надеть";
    }

    public void ByMagic()
    {
        // The result carries a success flag and a message; the message is shown only on failure,
        // and both the button and the line follow the flag.
        var result = magicByKeyUpdate(magicType);
        if (!result.by)
        {
            magicDebug.text = result.mesage;
        }

        UpdateVisualButtonIsBy(result.by);

        Transform transform = this.transform.Find("ImageTree").Find("Magic").Find($"{magicType}").Find("ImageLine");
        if (transform != null)
        {
            transform.GetComponent<Image>().color =
                result.by ? Color_UI.ColorMagicSlotIsOccupied : Color_UI.ColorMagicSlotIsNotOccupied;
        }
    }

    public void UseSlotMagic()
    {
        // Slot changes are allowed only for bought magic, but the button label is refreshed either
        // way.
        if (isMagicBy(magicType))
        {
            magicDebug.text = SlotUse(magicType);

            //-----------------------------Слот выбора для разных кнопок
            UpdateVisual();
        }

        UpdateVisualButtonIsUse(magicType);
    }

    private void SetMagicType(MagicType magicType)
    {
        this.magicType = magicType;
    }

    private void SetMagicImage(Image imageMagic)
    {
        imageMagicType = imageMagic;
    }



    private void UpdateVisual()
    {
        for (int i = 0; i < magicTypes.Count; i++)
        {
            // isSlotOccupied returns a color and a slot number; the color is applied to the node
            // first.
            Transform transform = this.transform.Find("ImageTree").Find("Magic").Find($"{magicTypes[i]}");
            Image image = transform.GetComponent<Image>();
            var result = isSlotOccupied(magicTypes[i]);
            image.color = result.Item1;

            Sprite sprite = null;
            
            string nameNumberSlot = "ImageNumberSlot";
            // The old badge is always removed, so a node that has left its slot loses its number.
            Transform destroyObj = transform.Find(nameNumberSlot);
            if (destroyObj != null)
            {
                Destroy(destroyObj.gameObject);
            }

            // Badges are drawn only when the node's color equals ColorMagicBase, and only for
            // numbers 1 to 3: a result of (ColorMagicBase, 2) puts number2 at local offset (70,
            // 70) over the node, and any other number draws nothing.
            if (image.color == Color_UI.ColorMagicBase)
            {
                switch (result.number)
                {
                    case 1:
                        sprite = number1;
                        break;
                    case 2:
                        sprite = number2;
                        break;
                    case 3:
                        sprite = number3;
                        break;
                }
                if (sprite != null)
                {
                    Vector3 offset = new Vector3(70, 70, 0);
                    Transform pfImageNumberSlot = Instantiate(pfNumberSlot, transform.position, Quaternion.identity, image.transform);
                    pfImageNumberSlot.name = nameNumberSlot;
                    pfImageNumberSlot.transform.localPosition = offset;
                    pfImageNumberSlot.GetComponent<Image>().sprite = sprite;
                }
            }
        }
    }
}
