/*
 * Builds a UIGrid from a grid DTO. It copies the size fields and then creates one row for each
 * index below RowCount. Each row's cells are filled by matching the DTO's elements on PositionY
 * and then PositionX.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Bridelor.Project.Model.Dto;
using GarreZa.Hmi.Controls.Wpf.Entities;

#endregion

namespace GarreZa.Features.Hmi.Common.Model.Mapper;

internal static class GridToGridDtoMapper {
	public static UIGrid GetGridFromDTO(HmiGridDto gridDto) => new() {
			ColumnCount = gridDto.ColumnCount,
			RowCount    = gridDto.RowCount,
			Height      = gridDto.Height,
			Width       = gridDto.Width,
			Rows        = GetRows(gridDto)
	};

	private static List<UIGridRow> GetRows(HmiGridDto gridDto) {
		List<UIGridRow> gridRows = new();

		for (int y = 0; y < gridDto.RowCount; y++) {
			// The row index is passed to the constructor and also assigned to Y below. Both hold
			// the same value.
			UIGridRow uiGridRow = new(y, 0);
			uiGridRow.Cells = GetCells(gridDto, y);
			uiGridRow.Y     = y;
			gridRows.Add(uiGridRow);
		}

		return gridRows;
	}

	private static List<UIGridCell> GetCells(HmiGridDto gridDto, Int32 y) {
		List<UIGridCell> gridCells = new();

		// This query is lazy, so each FirstOrDefault in the loop runs the PositionY filter over
		// all elements again.
		IEnumerable<HmiElementDto> elements = gridDto.Elements.Where(el => el.PositionY == y);

		for (Int32 x = 0; x < gridDto.ColumnCount; x++) {
			HmiElementDto? element = elements.FirstOrDefault(el => el.PositionX == x);

			if (element is null) {
				gridCells.Add(new UIGridCell {
						X         = x,
						UIElement = UIEditorElement.CreateDefault()
				});
			}
		}

		return gridCells;
	}
}
