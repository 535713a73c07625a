using Xunit;

public class CoreRulesTests
{
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void SaveCipherGivesBackWhatWentIn(bool isCryptographyEnabled)
    {
        // Settings.initialize switches the cipher this way from IsCryptographyEnabled.
        CryptographyService.SetPassthrough(!isCryptographyEnabled);

        const string plain = "{\"Amount\":1234,\"City\":\"Первый\"}";
        var stored = CryptographyService.Encrypt(plain);

        Assert.Equal(isCryptographyEnabled, stored != plain);
        Assert.Equal(plain, CryptographyService.Decrypt(stored));
    }

    [Fact]
    public void EventChangesMadeDuringPublishWaitForTheNextPublish()
    {
        var hub = new Events.Event();
        int first = 0, late = 0;
        System.Action lateCallback = () => late++;
        System.Action firstCallback = null;
        firstCallback = () =>
        {
            first++;
            hub.Subscribe(lateCallback);
            hub.Unsubscribe(firstCallback);
            hub.Publish();
        };
        hub.Subscribe(firstCallback);

        hub.Publish();
        Assert.Equal((1, 0), (first, late));
        hub.Publish();
        Assert.Equal((1, 1), (first, late));
    }

    [Fact]
    public void EventArgChangesMadeDuringPublishWaitForTheNextPublish()
    {
        var hub = new EventArg();
        var seen = new System.Collections.Generic.List<object>();
        System.Action<object[]> late = p => seen.Add("late" + p[0]);
        System.Action<object[]> first = null;
        first = p =>
        {
            seen.Add("first" + p[0]);
            hub.Subscribe(late);
            hub.Unsubscribe(first);
            hub.Publish(2);
        };
        hub.Subscribe(first);

        hub.Publish(1);
        hub.Publish(3);
        Assert.Equal(new object[] { "first1", "late3" }, seen);
    }
}
