/*
 * A container-registered view model whose behaviour comes entirely from ExtendedViewModelBase; its
 * constructor forwards only the navigation and dialog services to the base and defines nothing of
 * its own.
 */
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Models;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Maui.Graphics;
using System.Xml.Serialization;
using System.Linq.Expressions;

using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Exceptions;
using DALSALIN.MAUI.Resx;

namespace DALSALIN.MAUI.ViewModels;

[IocRegisterService]
public class PowerUsageViewModel : ExtendedViewModelBase
{

    public PowerUsageViewModel(
       
        IDalsalinNavigationService navigationService,
        IAccountService accountService,
        ICustomerService customerService,
        IAppManager appManager,
        IDialogService dialogService) 
        : base(navigationService, dialogService)
    {
       
    }

}
