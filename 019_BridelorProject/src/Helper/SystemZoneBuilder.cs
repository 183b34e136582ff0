/*
 * Assembles system zone DTOs through a fluent builder. Create fixes the zone id, and each setter
 * stores a value together with a set flag and returns the same builder. Build checks the required
 * flags and produces a ZoneDto with a nested ZoneSpecificInfoDto. Setters may be called in any
 * order and repeated, with the last call winning.
 */
using System;
using Amarok.Events;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Helper
{
    internal class SystemZoneBuilder
    {
        public ZoneId ZoneId { get; }

        bool _zoneNameSet = false;
        string? _zoneName;
        bool _indexSet = false;
        int _index;
        bool _inputInverted;
        bool _inputInvertedSet = false;
        bool _zoneTypeSet = false;
        ZoneType _zoneType;
        bool _sysZoneTypeSet = false;
        SystemZoneType _sysZoneType;
        /// <summary>
        /// Never changed after initialisation, so every built zone is marked as a system zone.
        /// </summary>
        private bool _isSystemZone = true;
        ZoneId _mappedZone;
        
        private SystemZoneBuilder(ZoneId id)
        {
            ZoneId = id;
        }

        public static SystemZoneBuilder Create(ZoneId id)
        {
            return new SystemZoneBuilder(id);
        }

        public SystemZoneBuilder SetZoneName(string name)
        {
            _zoneName = name;
            _zoneNameSet = true;
            return this;
        }

        public SystemZoneBuilder SetIndex(int index)
        {
            _index = index;
            _indexSet = true;
            return this;
        }

        public SystemZoneBuilder SetInputInverted(bool inverted)
        {
            _inputInverted = inverted;
            _inputInvertedSet = true;
            return this;
        }

        public SystemZoneBuilder SetZoneType(ZoneType zoneType)
        {
            _zoneType = zoneType;
            _zoneTypeSet = true;
            return this;
        }

        /// <summary>
        /// Sets the system zone type together with the zone it is mapped to.
        /// </summary>
        public SystemZoneBuilder SetSystemZoneType(SystemZoneType sysZoneType, ZoneId zoneMappedId)
        {
            _sysZoneType = sysZoneType;
            _sysZoneTypeSet = true;
            _mappedZone = zoneMappedId;
            return this;
        }

        /// <summary>
        /// For zones with no mapped zone, this stores a ZoneId made from Guid.Empty, overwriting
        /// any mapped zone set by an earlier call of the other overload.
        /// </summary>
        public SystemZoneBuilder SetSystemZoneType(SystemZoneType sysZoneType)
        {
            _sysZoneType = sysZoneType;
            _sysZoneTypeSet = true;
            _mappedZone = new ZoneId(Guid.Empty);
            return this;
        }

        /// <summary>
        /// Name, index and system zone type are required, and each missing one throws
        /// ArgumentException, checked in that order. Zone type and input inversion are optional and
        /// fall back to the enum default and false. Build can be called more than once, each call
        /// creating a new ZoneDto.
        /// </summary>
        public ZoneDto Build()
        {
            if(!_zoneNameSet)
            {
                throw new ArgumentException($"{nameof(SetZoneName)}() must be set.");
            }
            if (!_indexSet)
            {
                throw new ArgumentException($"{nameof(SetIndex)}() must be set.");
            }

            if (!_sysZoneTypeSet)
            {
                throw new ArgumentException($"{nameof(SetSystemZoneType)}() must be set.");
            }

            // The null-forgiving operator holds only if SetZoneName was given a non-null name.
            return new ZoneDto(_zoneName!)
            {
                Id = ZoneId,
                IsSystemZone = _isSystemZone,
                ZoneMatrixIndex = _index,
                SystemZoneType = _sysZoneType,
                SpecificInfo = new ZoneSpecificInfoDto(ZoneId, _zoneType)
                {
                    VirtualInputInverted = _inputInverted,
                    ZoneMapped = _mappedZone,
                }
            };
        }
    }
}
