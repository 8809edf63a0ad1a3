// Stand-in for the mobile native dialog plug-in (the device's own alerts): a dialog prints to the
// console, and the rate-us dialog reads the player's answer from standard input.
using System;

public enum MNDialogResult { RATED, REMIND, DECLINED }

public class MobileNativeMessage
{
    public MobileNativeMessage(string title, string message) => Console.WriteLine(title + " " + message);
}

public class MobileNativeRateUs
{
    private string prompt;

    public MobileNativeRateUs(string title, string message) => prompt = title + " " + message;

    public event Action<MNDialogResult> OnComplete;

    public void SetAppleId(string appleId) => prompt += " App Store: " + appleId;

    public void SetAndroidAppUrl(string androidAppUrl) => prompt += " Google Play: " + androidAppUrl;

    public void Start()
    {
        Console.WriteLine(prompt + " (RATED, REMIND or DECLINED)");
        OnComplete?.Invoke(Enum.Parse<MNDialogResult>(Console.ReadLine(), true));
    }
}
