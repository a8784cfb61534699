/*
 * Shows a splash logo for LogoLastTime seconds and then hands control to the loading screen.
 * Update alternates between showing the Walnut logo with a countdown and, when that countdown
 * reaches zero, marking it done, hiding the camera and calling UiLoading.Active.Init.
 */
using UnityEngine;

public class UiLogo : MonoBehaviour {

    public GameObject RenlarenLogo;
    public GameObject BranoLixLogo;
    public GameObject WalnutLogo;
    public GameObject GarleRaLogo;
    public Camera UiCamera;
    public GameObject KoreanAgreement;
    public bool showRenlarenLogo = false;

    private bool renlarenLogoDone = false;
    private bool branoLixLogoDone = false;
    private bool walnutLogoDone = false;
    private bool garleRaLogoDone = false;
    private float timer = 0;
    public float LogoLastTime = 1.0f;

    private void ShowLogo(GameObject logo)
    {
        if (RenlarenLogo)
            RenlarenLogo.SetActive(logo == RenlarenLogo);

        if (BranoLixLogo)
            BranoLixLogo.SetActive(logo == BranoLixLogo);

        if (WalnutLogo)
            WalnutLogo.SetActive(logo == WalnutLogo);

        if (GarleRaLogo)
            GarleRaLogo.SetActive(logo == GarleRaLogo);
    }

    private void Start()
    {
        UiCamera.gameObject.SetActive(true);
        ShowLogo(null);
    }

    private void Update()
    {
        // The countdown runs only while timer is positive, so LogoLastTime must be above zero for
        // the sequence to advance.
        if (timer > 0)
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                timer = 0;

                // The first active logo in this order is marked done; the Walnut branch ends the
                // sequence.
                if (RenlarenLogo != null && RenlarenLogo.activeInHierarchy)
                    renlarenLogoDone = true;
                else if (BranoLixLogo != null && BranoLixLogo.activeInHierarchy)
                    branoLixLogoDone = true;
                else if (GarleRaLogo != null && GarleRaLogo.activeInHierarchy)
                    garleRaLogoDone = true;
                else if (WalnutLogo.activeInHierarchy)
                {
                    walnutLogoDone = true;

                    UiCamera.gameObject.SetActive(false);

                    if (UiLoading.Active)
                        UiLoading.Active.Init();
                }
            }
        }
        else
        {
            if (!walnutLogoDone)
            {
                ShowLogo(WalnutLogo);

                // Once walnutLogoDone is set, this branch never runs again and the screen stays
                // idle.
                timer = LogoLastTime;
            }
        }
    }
}
