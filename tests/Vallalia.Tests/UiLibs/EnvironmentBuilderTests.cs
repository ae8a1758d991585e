using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using Microsoft.Extensions.DependencyInjection;
using Vallalia.Core.UI.Builders;
using Vallalia.Core.UI.ViewModels;
using Vallalia.Environments;
using Vallalia.Environments.Builders;
using Xunit;

namespace Vallalia.Tests.UiLibs
{
    public class EnvironmentBuilderTests
    {
        sealed class Configuration : VallaliaBuilderConfigurationBase
        {
        }

        sealed class Context : VallaliaApplicationBuilderContextBase<Configuration>
        {
            public Context(Configuration configuration) : base(configuration)
            {
            }
        }

        sealed class Builder : VallaliaApplicationBuilderBase<Context, Configuration>
        {
            public Builder(Configuration configuration, Context context) : base(configuration, context)
            {
            }

            protected override TraceListener GetTraceListener() => null;
        }

        sealed class OtherContext : VallaliaApplicationBuilderContextBase<Configuration>
        {
            public OtherContext(Configuration configuration) : base(configuration)
            {
            }
        }

        sealed class KundeViewModel : ViewModel
        {
            private string _name;

            public KundeViewModel() : base(null)
            {
            }

            [Required]
            public string Name { get => _name; set => SetProperty(ref _name, value); }
        }

        [Fact]
        public void ViewModelOfBuiltEnvironmentValidatesItsFields()
        {
            var configuration = new Configuration { IgnoreUiConfigurations = true };
            var builder = new Builder(configuration, new Context(configuration));
            var otherContextRan = false;
            builder.ConfigureServices<Context>((_, collection) => new WpfInitialization().LoadIocAndRegisterServices(collection));
            builder.ConfigureServices<OtherContext>((_, _) => otherContextRan = true);

            var environment = builder.Build();

            Assert.Same(environment, VallaliaEnvironment.Instance);
            Assert.Same(environment, builder.Build());
            Assert.False(otherContextRan);

            using var viewModel = new KundeViewModel();
            Assert.NotNull(viewModel.ValidationService);

            viewModel.ValidationService.Validate(viewModel, nameof(KundeViewModel.Name), null);
            Assert.True(viewModel.HasErrorsByPropertyName(nameof(KundeViewModel.Name)));

            viewModel.Name = "Muster GmbH";
            viewModel.ValidationService.Validate(viewModel, nameof(KundeViewModel.Name), viewModel.Name);
            Assert.False(viewModel.HasErrors);
        }

        [Fact]
        public void SupportModeChangesReachListenersAndHotlineNeedsAcceptedPassword()
        {
            var dispatcher = new ApplicationEventDispatcher();
            var refusing = new SupportProvider(dispatcher);
            var provider = new SupportProvider(dispatcher, password => password == "4711");
            var changes = new System.Collections.Generic.List<SupportMode>();
            ApplicationEventHandlerDelegate<SupportModeChangedApplicationEvent> listener = e => changes.Add(e.CurrentMode);
            dispatcher.AddListener(listener);

            Assert.False(refusing.Activate("4711"));
            Assert.False(provider.Activate("falsch"));
            Assert.Equal(SupportMode.Inactive, provider.Mode);

            Assert.True(provider.Activate("4711"));
            provider.Deactivate();
            provider.Deactivate();
            dispatcher.RemoveListener(listener);
            provider.ActivateSupportMode();

            Assert.Equal(new[] { SupportMode.Hotline, SupportMode.Inactive }, changes.ToArray());
            Assert.Equal(SupportMode.SupportWaiting, provider.Mode);
        }
    }
}
