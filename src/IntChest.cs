/*
 * Opens a chest when the player stands in its trigger and presses E while the inventory's E icon
 * is shown. The press freezes game time and switches the animator to unscaled time so the chest
 * animation still plays. OpenChestInventory shows the inventory, and CloseChestInventory hides it
 * and resumes time.
 */
using UnityEngine;

public class IntChest : MonoBehaviour
{
    private Animator animator;
    private string colliderTag;
    private bool isFirstOpen = true;
    [Header("Объект: Инвентарь ")] public GameObject Inventory;
    [Header("Скрипт: Инвентарь игрока")] public InventoryPlayer inv;

    void Start()
    {
        animator = this.gameObject.GetComponent<Animator>();
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player") colliderTag = col.tag;
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.tag == "Player") colliderTag = null;
    }

    void Update()
    {
        // Only the player's collider sets colliderTag on entering and clears it on leaving.
        if (colliderTag != "Player" || !Input.GetKeyDown(KeyCode.E)) return;

        TabsSkills.isActivateCanvas = -1;
        if (inv.InterfaceIconE.activeSelf && isFirstOpen)
        {
            animator.SetInteger("Chest", 1);
            isFirstOpen = false;
        }
        else if (inv.InterfaceIconE.activeSelf)
        {
            animator.SetInteger("Chest", 3);
        }
        // With the E icon hidden nothing opens, so time is left running.
        else return;

        // Unscaled time lets the chest animation run after timeScale is set to 0 on the next line.
        animator.updateMode = AnimatorUpdateMode.UnscaledTime;
        Time.timeScale = 0;
    }

    public void OpenChestInventory()
    {
        animator.updateMode = AnimatorUpdateMode.Normal;
        animator.SetInteger("Chest", 2);
        Inventory.SetActive(true);
    }

    public void CloseChestInventory()
    {
        animator.SetInteger("Chest", 0);
        Inventory.SetActive(false);
        Time.timeScale = 1;
        // Reset so the next opening plays the first-open state 1 again instead of 3.
        isFirstOpen = true;
    }
}
