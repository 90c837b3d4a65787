/*
 * Zenject installer for the level scene that binds the timer, settings assets, temperature and
 * coffee systems, level logic, input, drag, click and movement services as singletons.
 * BindInterfacesAndSelfTo registers each under its own type and its interfaces. That lets Zenject
 * call Initialize, Tick and Dispose on them. NonLazy creates an instance at install time, not on
 * first request. Layer masks and asset references come from inspector fields.
 */
using Coffee;
using Coffee.Character;
using UnityEngine;
using Zenject;

public class LevelContext : MonoInstaller
{
    [SerializeField] CharacterController characterController;
    [SerializeField] CharacterMovementSO movementSO;
    [SerializeField] TemperatureSettingsSO temperatureSettingsSO;
    [SerializeField] private LayerMask _envMask;
    [SerializeField] private LayerMask _dragMask;
    [SerializeField] private LayerMask _dropMask;
    [SerializeField] private LayerMask _clickMask;

    public override void InstallBindings()
    {
        Container.BindInterfacesAndSelfTo<LevelTimer>().AsSingle().NonLazy();
        Container.BindInstance(temperatureSettingsSO).AsSingle();

        Container.BindInterfacesAndSelfTo<TemperatureSystem>().AsSingle().NonLazy();
        Container.BindInterfacesAndSelfTo<CoffeeSystem>().AsSingle().NonLazy();
        Container.BindInterfacesAndSelfTo<LevelLogic>().AsSingle().NonLazy();
        
        Container.BindInterfacesAndSelfTo<InputService>().AsSingle().NonLazy();
        Container.BindInstance(movementSO).AsSingle();
        Container.BindInterfacesAndSelfTo<LevelManager>().AsSingle().NonLazy();
        Container.BindInterfacesAndSelfTo<SceneLevelManager>().AsSingle().NonLazy();
        // The container passes the two inspector masks to the constructor together with the
        // injected InputService.
        Container.BindInterfacesAndSelfTo<DragAndDropService>().AsSingle().WithArguments(_dragMask, _dropMask).NonLazy();
        Container.BindInterfacesAndSelfTo<ClickService>().AsSingle().WithArguments(_clickMask).NonLazy();
        Container.BindInterfacesAndSelfTo<OutlineSystem>().AsSingle().NonLazy();
        // Unlike the bindings above, this one has no NonLazy. Its environment mask is the layer
        // the follower raycasts against.
        Container.BindInterfacesAndSelfTo<DragTransformFollower>().AsSingle().WithArguments(_envMask);

        Container.BindInstance(characterController).AsSingle();
        Container.BindInterfacesAndSelfTo<CharacterMovementController>().AsSingle().NonLazy();
    }
}
