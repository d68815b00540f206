/*
 * Builds the settings dialog's list of pages by finding every concrete IMetroSettingsModel class
 * through reflection, creating each through the IoC provider and wrapping them in
 * SettingsGroupViewModel groups keyed by their attribute. One group is selected at a time: Init
 * can pick one by title, and InitializeViewModel falls back to the first group if nothing is
 * selected yet. The SelectedSettingsGroup setter loads the group's content and keeps the
 * IsSelected flags in step. A command also launches the separate toolbox program or reports that
 * it is missing.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using AddinExpress.MSO;
using garriTra.Core;
using garriTra.Helpers;
using garriTra.Models;
using garriTra.Properties;
using garriTra.Themes;
using garriTra.Themes.Extensions;
using garriTra.Themes.Extensions.Models;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.Navigation.EventArguments;
using MvvmCross.Platforms.Wpf.Views;
using MvvmCross.ViewModels;
using NLog;
using Task = System.Threading.Tasks.Task;
using TaskAwaiter = System.Runtime.CompilerServices.TaskAwaiter;
using TaskContTaskCreationOptions = System.Threading.Tasks.TaskCreationOptions;
using TaskStatus = System.Threading.Tasks.TaskStatus;

namespace garriTra.ViewModels
{
    public class SettingsViewModel : MetroFuncDialogModel
    {
        #region Properties

        /// <summary>
        /// Created on first read of OpenToolBoxCommand and reused afterwards.
        /// </summary>
        private MvxAsyncCommand _openToolBoxCommand;

        private SettingsGroupViewModel _selectedSettingsGroup;

        /// <summary>
        /// Filled once in the constructor and never replaced; its order is the display order of the
        /// groups.
        /// </summary>
        private readonly List<SettingsGroupViewModel> _settingsGroups;

        #endregion Properties

        #region Constructors

        public SettingsViewModel(IMvxWpfViewLoader loader)
        {
            // Scans every loaded non-dynamic assembly for concrete IMetroSettingsModel classes and
            // turns each into one page view, grouped by the attribute's GroupKey. From an assembly
            // whose types fail to load, only the types that did load are taken.
            _settingsGroups =
                AppDomain.CurrentDomain.GetAssemblies().Where(assembly => assembly.IsDynamic == false)
                    .SelectMany(assembly => GetLoadableTypes(assembly)).Where
                    (type => type.IsClass && !type.IsAbstract &&
                             typeof(IMetroSettingsModel).IsAssignableFrom(type))
                    .Aggregate(new List<(int, string, IMetroSettingsModel)>(),
                        (list, type) =>
                        {
                            // If a type has no MetroSettingsAttribute, reading it throws, as does
                            // a failed construction, and the catch leaves that type out.
                            try
                            {
                                var attribute = type.GetCustomAttribute<MetroSettingsAttribute>();
                                list.Add((attribute.Index, attribute.Key,
                                    (IMetroSettingsModel)MvxIoCProvider.Instance.IoCConstruct(type)));
                            }catch(Exception){}

                            return list;
                        }).OrderBy(model => model.Item1).GroupBy(model => model.Item2).Select(grouping =>
                    {
                        // Groups appear in order of their lowest Index, and pages keep Index order
                        // within a group, because GroupBy keeps source order. For example, Index 2
                        // "A", Index 1 "B" and Index 3 "A" give group "B", then "A" with pages 2
                        // and 3.
                        var group = new SettingsGroupViewModel(grouping
                            .Select(model =>
                            {
                                ((ISupportParentViewModel<IMvxViewModel>)model.Item3).ParentViewModel = this;
                                // Each model is given this dialog as its parent before its view is
                                // created.
                                return loader.CreateView(new MvxViewModelInstanceRequest((IMvxViewModel)model.Item3));
                            })
                            .ToList(), grouping.Select(arg => arg.Item3).ToList())
                        {
                            Title = grouping.Key,
                            ParentViewModel = this,
                        };
                        return group;
                    }).ToList();
        }

        #endregion Constructors

        #region Commands

        public IMvxCommand OpenToolBoxCommand => _openToolBoxCommand ??= new MvxAsyncCommand(OpenToolBoxTask);

        #endregion Commands

        #region Methods

        private async Task OpenToolBoxTask()
        {
            // The toolbox is the separate Toolkit program installed beside the add-in.
            if (File.Exists(ProductPaths.ToolkitFilePath))
            {
                Process.Start(ProductPaths.ToolkitFilePath);
            }
            else
            {
                await ShowMessageAsync(Resources.Settings_Toolkit, Resources.Toolbox_FileNotFound, MessageDialogStyle.Affirmative, null);
            }
        }

        /// <summary>
        /// Runs after Init, so a group chosen there is kept.
        /// </summary>
        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            if (SelectedSettingsGroup == null)
            {
                SelectedSettingsGroup = _settingsGroups.FirstOrDefault();
            }
        }

        /// <summary>
        /// A null key selects the first group. A title that matches no group selects null, which
        /// leaves no group selected.
        /// </summary>
        public void Init(string key)
        {
            SelectedSettingsGroup = _settingsGroups.FirstOrDefault(model => key == null || model.Title == key);
        }

        private static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // Types that failed to load are null in this array, so only the loaded ones are
                // returned.
                return e.Types.Where(type => type != null);
            }
        }


        #endregion Methods

        public List<SettingsGroupViewModel> SettingsGroups => _settingsGroups;

        public SettingsGroupViewModel SelectedSettingsGroup
        {
            get => _selectedSettingsGroup;
            set
            {
                // Content loads before selection changes, so a group is filled when it becomes the
                // selected one.
                value?.LoadContent();
                // The old group is cleared before the swap so that only the current group is
                // flagged; reassigning the same group clears and then sets its flag again.
                if (_selectedSettingsGroup != null)
                {
                    _selectedSettingsGroup.IsSelected = false;
                }

                SetProperty(ref _selectedSettingsGroup, value);

                if (value != null)
                {
                    value.IsSelected = true;
                }
            }
        }

    }
}
