/*
 * Power-up kinds numbered from zero; the last member, Count, equals the number of kinds, with
 * Random included.
 */
using System;

namespace AvatarBump.Logic
{
  enum PowerUpType
  {
    Shockwave = 0,
    ExtraSpeed,
    Freeze,
    GlobalFreeze,
    ExtraWeight,
    Lifeguard,
    Earthquake,
    FillPowerGauge,
    GlobalFreezePowerGauge,
    GlobalPushInward,
    FastPowerGauge,
    Random,
    Count,
  }
}
