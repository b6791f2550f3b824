/*
 * Supplies the title, text and image of a help tip for drawing an arc, with text from the app's
 * language manager. The HelpAction constructor sets the first tip. Later ChangeTip calls with
 * "ActionGetPoint" count points and swap text and image through the generated observable
 * properties. Any HelpAction other than DrawArc throws.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using MeldaVik.Model;
using OBMENO_LanguageManager;

namespace MeldaVik.ViewModel;

public partial class HelpTipsVM : ObservableObject
{
    private readonly HelpAction _helpAction;
    /// <summary>
    /// Counts ActionGetPoint calls; once it reaches 3, ChangeTip changes nothing more.
    /// </summary>
    private int _count;

    public HelpTipsVM()
    {
        // Fixed sample values, set without the language manager.
        Title = "Move";
        _infoText = "malesuada bibendum arcu vitae elementum curabitur vitae nunc sed velit";
        _imageSource = "/Resources/bogen1.png";
    }

    public HelpTipsVM(HelpAction helpAction)
    {
        _helpAction = helpAction;
        ObmenoLanguage = App.Current.LanguageManager;
        InitTip();
    }

    public ObmenoLanguageManager ObmenoLanguage { get; }

    public string Title { get; private set; }

    [ObservableProperty]
    private string _infoText;

    [ObservableProperty]
    private string _imageSource;

    private void InitTip()
    {
        if (_helpAction == HelpAction.DrawArc)
        {
            Title = ObmenoLanguage.GetText(33);
            // Writes backing fields directly, so no PropertyChanged is raised; this runs only from
            // the constructor.
            _infoText = ObmenoLanguage.GetText(185);
            _imageSource = "/Resources/bogen1.png";
        }
        else
        {
            throw new ArgumentOutOfRangeException();
        }
    }

    public void ChangeTip(string action)
    {
        if (_helpAction == HelpAction.DrawArc)
        {
            if (action == "ActionGetPoint")
            {
                // The first point keeps the starting tip; the second and third each replace it.
                if (_count == 0)
                {
                    _count++;
                }
                else if (_count == 1)
                {

                    InfoText = ObmenoLanguage.GetText(189);
                    ImageSource = "/Resources/bogen2.png";
                    _count++;
                }
                else if (_count == 2)
                {
                    InfoText = ObmenoLanguage.GetText(187);
                    ImageSource = "/Resources/bogen.gif";
                    _count++;
                }
            }
        }
        else
        {
            throw new ArgumentOutOfRangeException();
        }
    }

}
