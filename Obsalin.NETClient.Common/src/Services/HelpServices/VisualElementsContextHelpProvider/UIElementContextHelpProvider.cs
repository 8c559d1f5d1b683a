using Obsalin.NETClient.Common.Controls.AttachedProperties;
using Obsalin.NETClient.Common.Controls.Commands;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace Obsalin.NETClient.Common.Services.HelpServices.VisualElementsContextHelpProvider
{
  /// <summary>
  /// This visual elements context help provider provides context sensitive help (via F1 key or HelpServicesCommands.ShowContextHelp command) 
  /// for user interface elements derived from class System.Windows.UIElement (WPF framework).
  /// </summary>
  public class UIElementContextHelpProvider : VisualElementContextHelpProvider
  {
    /// <summary>
    /// CommandBinding to bind the HelpServicesCommands.ShowContextHelp command to the method ShowContextHelp_Executed.
    /// (So when the HelpServicesCommands.ShowContextHelp command is executed, the ShowContextHelp_Executed method is executed.)
    /// </summary>
    protected CommandBinding showContextHelpCommandBinding;

    /// <summary>
    /// List of passed visual elements context help provider provides context sensitive help for.
    /// </summary>
    protected List<UIElement> contextHelpRegisteredForControls;

    /// <summary>
    /// Default constructor.
    /// </summary>
    public UIElementContextHelpProvider()
    {
      //Initialize fields;
      //Create a CommandBinding to bind the HelpServicesCommands.ShowContextHelp command to the method ShowContextHelp_Executed.
      //(So when the HelpServicesCommands.ShowContextHelp command is executed, the ShowContextHelp_Executed method is executed.)
      showContextHelpCommandBinding = new CommandBinding(HelpServicesCommands.ShowContextHelp, ShowContextHelp_Executed);
      contextHelpRegisteredForControls = new List<UIElement>();
    }


    /// <summary>
    /// Method that tells whether this visual elements context help provider provides context sensitive help 
    /// for type of passed visual element.
    /// </summary>
    /// <param name="typeOfVisual">Type of visual element to check whether context help can be shown for.</param>
    /// <returns></returns>
    public override bool CanShowContextHelpFor(Type typeOfVisual)
    {
      //Check whether the passed type is derived from class UIElement (is of type UIElement or subclasses);
      //if yes then accept it now.
      bool accept = false;
      if (typeOfVisual != null && typeOfVisual.IsSubclassOf(typeof(UIElement))) { accept = true; }
      return accept;
    }


    /// <summary>
    /// This method registers the user interface element passed through parameter visual for context sensitive help.
    /// That means the user interface element based on class System.Windows.UIElement participate at the ShowContextHelp command of 
    /// static type Obsalin.NETClient.Common.Controls.Commands.HelpServicesCommands.
    /// Additionally user interface elements based on class System.Windows.UIElement can show a context sensitive help page 
    /// via the F1 key.
    /// </summary>
    /// <param name="visual">User interface element based on class System.Windows.UIElement to register for context sensitive help.</param>
    /// <param name="topicId">ID of topic (computer clear title) in OBSALIN help file (for more information see the interface Obsalin.NETClient.StaticData.HelpFileClearTitles).</param>
    /// <param name="showContextHelpOnActions">With this enumeration you set on which actions the context help for the passed framework element should be shown.</param>
    public override void RegisterContextHelpFor(object visual, string topicId = null, ShowContextHelpOnAction showContextHelpOnActions = ShowContextHelpOnAction.ShowContextHelpCommandExecution | ShowContextHelpOnAction.F1)
    {
      //Check whether the help services relevant field to register for context help is already disposed; if yes then return because function is not possible now.
      if (IsDisposed) { return; }


      //Check whether the passed visual of some type is null; if yes then throw an ArgumentNullException.
      if (visual == null) { throw new ArgumentNullException("visual"); }
      //Check whether the passed visual can have context sensitive help shown; if no then throw an InvalidOperationException.
      if (CanShowContextHelpFor(visual.GetType()) == false) { throw new InvalidOperationException("Type of visual element to register context help for is invalid."); }


      //Convert the object visual reference to a reference of type UIElement.
      UIElement uiElementToShowContextHelpFor = visual as UIElement;


      //Variable to remember whether specific commands (key, command) to show help have been registered or not.
      bool showContextHelpCommandsAndKeysRegistered = false;


      //If the passed object visual can be casted to a reference of type UIElement then do following:
      //(The reference uiElementToShowContextHelpFor is not null.)
      if (uiElementToShowContextHelpFor != null)
      {
        //If the UIElement (WPF framework element) should be able to show a context help via the F1 key then do following:
        if ((showContextHelpOnActions & ShowContextHelpOnAction.F1) == ShowContextHelpOnAction.F1)
        {
          //Remove the event handler ( this.UiElement_KeyDown(object sender, KeyEventArgs e) ) from the visual elements
          //KeyDown event. So that the handler is only added once to the visuals KeyDown event.
          uiElementToShowContextHelpFor.KeyDown -= UiElement_KeyDown;

          //Now add the event handler UiElement_KeyDown(object sender, KeyEventArgs e).
          //Via the F1 key the context sensitive help will be shown for this visual element.
          uiElementToShowContextHelpFor.KeyDown += UiElement_KeyDown;

          //Remember that the key to show context help for this visual has been registered.
          showContextHelpCommandsAndKeysRegistered = true;
        }

        //If the visual equipment of WPF framework ( user interface element) should be able to participate at the
        //HelpServicesCommands.ShowContextHelp command then do following:
        if ((showContextHelpOnActions & ShowContextHelpOnAction.ShowContextHelpCommandExecution) == ShowContextHelpOnAction.ShowContextHelpCommandExecution)
        {
          //Check whether the command binding for the HelpServicesCommands.ShowContextHelp command in this WPF framework element hasn't
          //been already added; if yes then add the command binding the 'user interface elements' command bindings.
          //(The HelpServicesCommands.ShowContextHelp command will then be binded to executed to the method
          //ShowContextHelp_Executed.)
          if (uiElementToShowContextHelpFor.CommandBindings.Contains(showContextHelpCommandBinding) == false)
          {
            uiElementToShowContextHelpFor.CommandBindings.Add(showContextHelpCommandBinding);
          }

          //Remember that the command to show context help for this visual has been registered.
          showContextHelpCommandsAndKeysRegistered = true;
        }

        //If at least one command to show help for UIElement based visuals has been registered and currently the passed visual is not in the list
        //of visuals with context help then do following:
        if (showContextHelpCommandsAndKeysRegistered && contextHelpRegisteredForControls.Contains(uiElementToShowContextHelpFor) == false)
        {
          //Add the passed visual to the list of UIElement based visuals with command or key registered to show context help.
          contextHelpRegisteredForControls.Add(uiElementToShowContextHelpFor);
        }
      }
    }


    /// <summary>
    /// This method unregisterd the passed user interface element based on System.Windows.UIElement (WPF framework) from context sensitive help.
    /// The visual can't show a context help via the F1 key anymore and can't participate at the ShowContextHelp command of 
    /// static type Obsalin.NETClient.Common.Controls.Commands.HelpServicesCommands anymore.
    /// </summary>
    /// <param name="visual">Visual to unregistered for context sensitive help.</param>
    public override void UnregisterContextHelpFor(object visual)
    {
      //Variable for casting the visual reference ( visual => of some type) to a instance of type UIElement.
      UIElement uiElementToUnregisterContextHelpFor = null;


      //Check whether the help services relevant field to unregistered for context help is already disposed; if yes then return because function is not possible now.
      if (IsDisposed) { return; }

      //If the passed visual isn't null and is of a type that is subclassed (directely or indirectely) from the type UIElement then do following:
      if (visual != null && visual.GetType().IsSubclassOf(typeof(UIElement)))
      {
        //Set the UIElement variable now to the passed visual.
        uiElementToUnregisterContextHelpFor = visual as UIElement;
      }

      //If the UIElement (user interface element) isn't null, then do following:
      if (uiElementToUnregisterContextHelpFor != null)
      {
        //If the list of visuals that have a context help for them registered isn't null and contains the UIElement then remove it.
        if (contextHelpRegisteredForControls != null && contextHelpRegisteredForControls.Contains(uiElementToUnregisterContextHelpFor))
        {
          //Remove the UIElement visual to show help from the list of UIElement visual that can show help.
          contextHelpRegisteredForControls.Remove(uiElementToUnregisterContextHelpFor);
        }

        //Remove the key F1 to show help for the visual.
        uiElementToUnregisterContextHelpFor.KeyDown -= UiElement_KeyDown;

        //If the command binding to show the context help for the visual exists then remove it.
        if (uiElementToUnregisterContextHelpFor.CommandBindings.Contains(showContextHelpCommandBinding))
        {
          //Remove the command binding to execute the ShowContextHelp command of the
          //Obsalin.NETClient.Common.Controls.Commands.HelpServicesCommands class.
          uiElementToUnregisterContextHelpFor.CommandBindings.Remove(showContextHelpCommandBinding);
        }
      }
    }


    /// <summary>
    /// Event handler for when the key F1 for showing the context help (to this instance enabled UserInterfaceElement) is pressed.
    /// </summary>
    /// <param name="sender">System.Object (WPF framework) who raises the event (the visual on which key was pressed).</param>
    /// <param name="e">KeyEventArgs.</param>
    protected virtual void UiElement_KeyDown(object sender, KeyEventArgs e)
    {
      //Check whether the help services relevant field to show context help for the key press event are already disposed; if yes then return because showing help is not possible now.
      if (IsDisposed) { return; }


      //If the key is F1 then show context help now.
      if (e.Key == Key.F1)
      {
        //Mark the key press as handled so that outer registered elements don't show their help as well.
        e.Handled = true;

        //Execute following code within a error catching try-catch-block.
        try
        {
          //Read the attached property ContextHelpAttachedProperties.AppTopicIdProperty which contains the clear title (ID of topic) to open.
          string idOfTopicToSshow = ContextHelpAttachedProperties.GetAppTopicId(sender as DependencyObject) ?? string.Empty;

          //Log debug informations.
          this.LogDebug("Showing context sensitive help (F1 key pressed)...");
          this.LogDebug("ID of caption to show in help file: " + idOfTopicToSshow);

          //Check whether the application help service is available and initialized; if yes then show the help now;
          //if no then log an debug message.
          if (CommonServiceManager.Instance.HelpServices != null && CommonServiceManager.Instance.HelpServices.IsInitialized)
          {
            //Show the help topic with the read id.
            CommonServiceManager.Instance.HelpServices.ShowHelp(idOfTopicToSshow);

            //Log debug informations.
            this.LogDebug("Context sensitive help has been shown for topid id: " + idOfTopicToSshow);
          }
          else
          {
            //Log debug informations.
            this.LogDebug("Context sensitive help could not be shown. Help service is not available or has not been initialized.");
          }
        }
        catch (Exception ex)
        {
          //Catch and log errors.
          this.LogError("While showing context sensitive help, an error has occured.", ex);
        }
      }
    }


    /// <summary>
    /// Event handler for when the command HelpServicesCommands.ShowContextHelp for showing the context help is executed.
    /// </summary>
    /// <param name="source">System.Object (WPF framework) which raises the event; probably the WPF framework element on
    /// which the command to show context help was initiated.</param>
    /// <param name="e">ExecutedRoutedEventArgs; parameter contains the clear title as string of topic to show in help file.</param>
    protected virtual void ShowContextHelp_Executed(object source, ExecutedRoutedEventArgs e)
    {
      //Execute following code within a error catching try-catch-block.
      try
      {
        //Check whether the help services relevant field to show context help for the command are already disposed; if yes then return because showing help is not possible now.
        if (IsDisposed) { return; }


        //Read the parameter string of the passed ExecutedRoutedEventArgs which contains the ID of caption in the help file to show.
        string idOfTopicToSshow = e.Parameter as string ?? string.Empty;

        //Log debug informations.
        this.LogDebug("Showing context sensitive help (HelpServicesCommands.ShowContextHelp command executed)...");
        this.LogDebug("ID of caption to show in help file: " + idOfTopicToSshow);

        //Check whether the application help service is available and initialized; if yes then show the help now;
        //if no then log an debug message.
        if (CommonServiceManager.Instance.HelpServices != null && CommonServiceManager.Instance.HelpServices.IsInitialized)
        {
          //Show the help topic with the read id.
          CommonServiceManager.Instance.HelpServices.ShowHelp(idOfTopicToSshow);

          //Log debug informations.
          this.LogDebug("Context sensitive help has been shown for topid id: " + idOfTopicToSshow);
        }
        else
        {
          //Log debug informations.
          this.LogDebug("Context sensitive help could not be shown. Help service is not available or has not been initialized.");
        }
      }
      catch (Exception ex)
      {
        //Catch and log errors.
        this.LogError("While showing context sensitive help, an error has occured.", ex);
      }
    }







    //Dispose method implemented with disposable implementation guidelines of Microsoft.
    //(Dispose, regardless whether the object was disposed explicitly or non-deterministically by the garbage collector).
    #region "Dispose"

    /// <summary>
    /// Dispose method implemented with disposable implementation guidelines of Microsoft.
    /// (Dispose, regardless wheter the object was disposed explicitely or non-deterministically by the garbage collector).
    /// </summary>
    /// <param name="isDisposing">True to release both managed and unmanaged ressources; false to release only unmanaged ressources.</param>
    protected override void Dispose(bool isDisposing)
    {
      //Check whether the user wants clean up and object is not already disposed/cleaned up (flag IsDisposed); if yes ten clean up.
      if (isDisposing && !IsDisposed)
      {
        //If the registered visual elements exists then continue with clean up.
        if (contextHelpRegisteredForControls != null)
        {
          //Remove the key pressed event handler and the command binding from every WPF framework visual.
          foreach (UIElement visual in contextHelpRegisteredForControls)
          {
            //Remove the event handler UiElement_KeyDown(object sender, KeyEventArgs e).
            visual.KeyDown -= UiElement_KeyDown;

            //If the command binding exists then remove it.
            if (visual.CommandBindings.Contains(showContextHelpCommandBinding))
            {
              visual.CommandBindings.Remove(showContextHelpCommandBinding);
            }
          }

          //Clear and destroy the list of registered UIElement visuals with context sensitive help.
          contextHelpRegisteredForControls.Clear();
          contextHelpRegisteredForControls = null;
        }

        //Remove CommandBinding from memory (to avoid memory leaks).
        showContextHelpCommandBinding = null;
      }

      //Remember that it's disposed now.
      IsDisposed = true;
    }

    #endregion
  }
}
