using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using Microsoft.Extensions.DependencyInjection;
using Vallalia.Core.UI.Builders;
using Vallalia.Core.UI.Validations.Entities;
using Vallalia.Core.UI.Validations.Services;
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

        public sealed class Posten : ValidationBindable
        {
            public decimal Betrag { get; set; }
        }

        public sealed class Beleg : ValidationBindable
        {
            public Posten Posten { get; } = new Posten();

            public override IEnumerable<IBindable> GetChildModels()
            {
                yield return Posten;
            }
        }

        public sealed class PostenPruefung : EntityValidation<Posten>
        {
            public PostenPruefung(object dataContext) : base(dataContext)
            {
            }

            public IEnumerable<ValidationResult> Betrag(Posten entity, object value)
            {
                if ((decimal)value < 0m)
                    yield return new ValidationResult("Betrag negativ", new[] { nameof(Betrag) });
            }
        }

        public sealed class PostenWarnung : WarningValidation<Posten>
        {
            public PostenWarnung(object dataContext) : base(dataContext)
            {
            }

            public IEnumerable<ValidationResult> Betrag(Posten entity, object value)
            {
                if ((decimal)value == 0m)
                    yield return new ValidationResult("Betrag 0", new[] { nameof(Betrag) });
            }
        }

        [Fact]
        public void ChildrenAreValidatedUnderAParentWithoutValidationsOfItsOwn()
        {
            var entities = new EntityValidationDictionary();
            entities.EntityValidations[typeof(Posten).FullName] = typeof(PostenPruefung);
            var warnings = new WarningValidationDictionary();
            warnings.WarningValidations[typeof(Posten).FullName] = typeof(PostenWarnung);
            var service = new ValidationService(new FieldValidationService(),
                dataContext => new EntityValidationService(entities, dataContext),
                dataContext => new WarningValidationService(warnings, dataContext), null);
            var beleg = new Beleg();

            service.Validate(beleg);
            Assert.True(beleg.Posten.HasWarnings);
            Assert.False(beleg.GetHasErrorsWithChildren());

            beleg.Posten.Betrag = -5m;
            service.Validate(beleg);
            Assert.False(beleg.Posten.HasWarnings);
            Assert.True(beleg.GetHasErrorsWithChildren());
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
