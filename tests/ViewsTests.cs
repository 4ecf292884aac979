/*
 * Tests UIManager's window and popup routing on a UIManager built fresh for each test. The
 * constructor resets the engine, registers a scene builder that makes a "UI" object carrying a
 * UIManager, loads that scene additively, finds the manager and initializes it before any Show.
 * xUnit creates the class anew for each test, so no popup stack carries over, and the "Engine"
 * collection stops these tests from running in parallel with others that share the engine.
 */
using Common.Managers.UI;
using Modules.App.View.UI.Base;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The UIManager routing the states rely on, on a UI scene built by the stand-in's scene machinery.
/// </summary>
[Collection("Engine")]
public class ViewsTests
{
    private readonly UIManager _uiManager;

    public ViewsTests()
    {
        Engine.Reset();
        SceneManager.RegisterBuilder("ViewsTestsUI", () => new GameObject("UI").AddComponent<UIManager>());
        SceneManager.LoadScene("ViewsTestsUI", LoadSceneMode.Additive);
        _uiManager = Object.FindObjectOfType<UIManager>();
        _uiManager.Initialize();
    }

    [Fact]
    public void ShowingAWindowHidesTheWindowBeforeAndClosesThePopups()
    {
        _uiManager.Show(_uiManager.MenuWindow);
        _uiManager.Show(_uiManager.LoadingPopup);

        _uiManager.Show(_uiManager.LobbyWindow);

        Assert.False(_uiManager.MenuWindow.IsVisible());
        Assert.True(_uiManager.LobbyWindow.IsVisible());
        Assert.False(_uiManager.LoadingPopup.IsVisible());
        Assert.False(_uiManager.HasOpenedPopups());
    }

    [Fact]
    public void AHidingPopupIsOffTheStackSoItsHidingHandlerCanOpenTheNext()
    {
        // Starts as RateUsPopup rather than null, so the null assertion proves the handler ran and
        // found an empty stack.
        UIPopupView currentWhileHiding = _uiManager.RateUsPopup;
        _uiManager.RateUsPopup.Hiding += () =>
        {
            currentWhileHiding = _uiManager.GetCurrentPopup();
            _uiManager.Show(_uiManager.RewardPopup);
        };
        _uiManager.Show(_uiManager.RateUsPopup);

        _uiManager.HideCurrentPopup();

        Assert.Null(currentWhileHiding);
        Assert.Same(_uiManager.RewardPopup, _uiManager.GetCurrentPopup());
        Assert.True(_uiManager.RewardPopup.IsVisible());
        Assert.False(_uiManager.RateUsPopup.IsVisible());

        // Hiding the popup directly also takes it off the stack, leaving no popups open.
        _uiManager.RewardPopup.Hide();

        Assert.False(_uiManager.HasOpenedPopups());
    }

    [Fact]
    public void APopupStacksOverTheCurrentOneAndUncoversItWhenHidden()
    {
        _uiManager.Show(_uiManager.InboxMessagesPopup);

        _uiManager.Show(_uiManager.InformationPopup);

        Assert.Same(_uiManager.InformationPopup, _uiManager.GetCurrentPopup());
        // The popup underneath stays visible while covered, and it becomes current again once the
        // top one is hidden.
        Assert.True(_uiManager.InboxMessagesPopup.IsVisible());

        _uiManager.HideCurrentPopup();

        Assert.Same(_uiManager.InboxMessagesPopup, _uiManager.GetCurrentPopup());
        Assert.True(_uiManager.InboxMessagesPopup.IsVisible());
    }
}
