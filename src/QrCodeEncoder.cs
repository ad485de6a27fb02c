/*
 * Turns a string into a square grid of dark and light modules. The text is first packed into a bit
 * stream and then into data codewords, which are split into blocks according to BlockTable. Each
 * block gets Reed-Solomon error-correction bytes from ComputeDivisor and ComputeRemainder, both
 * built on the GF(256) Multiply. The blocks are interleaved, the fixed patterns are drawn while
 * FunctionMask records which modules they own, and the data bits are laid into the remaining
 * modules in a zigzag. Each of the eight masks is then scored with GetPenalty, and the
 * lowest-scoring one is applied along with its format bits. The grid is indexed [y, x] and has no
 * quiet zone.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Localization;

namespace App
{
	/// <summary>
	/// Self-contained QR Code generator (byte mode, error-correction M), producing a
	/// module matrix; versions 1-10 are supported.
	/// </summary>
	public static class QrCodeEncoder
	{
		/// <summary>
		/// Adds up the data codewords over both block groups. Version 8 gives 2×38 + 2×39 = 154;
		/// versions with one group stop after entry[3].
		/// </summary>
		private static int GetDataCapacity ( int version )
		{
			int [] entry = BlockTable [ version ];
			int capacity = entry [ 2 ] * entry [ 3 ];
			if ( entry . Length > 4 )
			{
				capacity += entry [ 4 ] * entry [ 5 ];
			}
			return capacity;
		}

		/// <summary>Produces the module matrix for the text; true = dark module.</summary>
		public static bool [ , ] Encode ( string text )
		{
			// Null text is replaced by StringTable.GetText177() before being encoded as UTF-8.
			byte [] data = Encoding . UTF8 . GetBytes ( text ?? StringTable . GetText177 () );

			// Smallest version whose data capacity fits.
			int version = 0;
			for ( int candidate = 1 ; candidate <= 10 ; ++ candidate )
			{
				// Counts 4 mode bits, the length field and 8 bits per byte. For 20 bytes, version
				// 1 has 128 bits and is too small, while version 2 has 224 bits and is chosen.
				var bitsNeeded = 4 + ( ( candidate < 10 ) ? 8 : 16 ) + data . Length * 8;
				var capacity = GetDataCapacity ( candidate );
				if ( bitsNeeded <= capacity * 8 )
				{
					version = candidate;
					break;
				}
			}
			if ( version == 0 )
			{
				// Text that no version up to 10 can hold gives null. Version 10 holds 216
				// codewords, so at most (1728 − 20) / 8 = 213 bytes fit.
				return null;
			}

			int dataCapacity = GetDataCapacity ( version );

			// Bit sequence: mode + length + data, then terminator/byte padding.
			var state = new EncodingState ();
			state . Bits = new List <bool> ();
			// The mode indicator 0100 selects byte mode, matching the 4 bits counted in the loop
			// above.
			AppendBits ( 4 , 4 , ref state );
			AppendBits ( data . Length , ( version < 10 ) ? 8 : 16 , ref state );
			foreach ( var value in data )
			{
				AppendBits ( value , 8 , ref state );
			}
			// The terminator is up to four zero bits, fewer when less room is left. The version
			// test guarantees the room is never negative. Zero bits then fill out the last partial
			// byte.
			AppendBits ( 0 , Math . Min ( 4 , dataCapacity * 8 - state . Bits . Count ) , ref state );
			while ( state . Bits . Count % 8 != 0 )
			{
				state . Bits . Add ( false );
			}
			var codewords = new List <byte> ();
			for ( int i = 0 ; i < state . Bits . Count ; i += 8 )
			{
				int codeword = 0;
				for ( int bit = 0 ; bit < 8 ; bit ++ )
				{
					codeword = ( codeword << 1 ) | ( state . Bits [ i + bit ] ? 1 : 0 );
				}
				codewords . Add ( ( byte ) codeword );
			}
			// Unused codewords are filled with the alternating pad bytes 236 and 17, always
			// starting with 236.
			bool useFirstPad = true;
			while ( codewords . Count < dataCapacity )
			{
				codewords . Add ( useFirstPad ? ( byte ) 236 : ( byte ) 17 );
				useFirstPad = ! useFirstPad;
			}

			// Split into blocks and Reed-Solomon encode each.
			int [] blockInfo = BlockTable [ version ];
			int eccLength = blockInfo [ 1 ];
			var dataBlocks = new List <byte []> ();
			int offset = 0;
			// Blocks are taken as consecutive slices of codewords, group 1 before group 2. The
			// slice lengths add up to exactly dataCapacity.
			for ( int group = 2 ; group < blockInfo . Length ; group += 2 )
			{
				for ( int block = 0 ; block < blockInfo [ group ] ; block ++ )
				{
					byte [] blockData = codewords . GetRange ( offset , blockInfo [ group + 1 ] ) . ToArray ();
					offset += blockData . Length;
					dataBlocks . Add ( blockData );
				}
			}
			var eccBlocks = new List <byte []> ();
			// One generator is built and shared, because every block of a version uses the same
			// ECC length.
			var divisor = ComputeDivisor ( eccLength );
			foreach ( var dataBlock in dataBlocks )
			{
				eccBlocks . Add ( ComputeRemainder ( dataBlock , divisor ) );
			}

			// Interleave data and error-correction codewords.
			var allCodewords = new List <byte> ();
			// Interleaving takes one byte from each block per round. Group-2 blocks are one byte
			// longer, so only they contribute to the final round. For version 8 that is 38 rounds
			// of 4 bytes plus 2 bytes, 154 in total.
			int longestBlock = 0;
			foreach ( var dataBlock in dataBlocks )
			{
				longestBlock = Math . Max ( longestBlock , dataBlock . Length );
			}
			for ( int index = 0 ; index < longestBlock ; index ++ )
			{
				foreach ( var dataBlock in dataBlocks )
				{
					if ( index < dataBlock . Length )
					{
						allCodewords . Add ( dataBlock [ index ] );
					}
				}
			}
			for ( int index = 0 ; index < eccLength ; index ++ )
			{
				foreach ( var eccBlock in eccBlocks )
				{
					allCodewords . Add ( eccBlock [ index ] );
				}
			}

			// Each version adds 4 modules per side: version 1 is 21×21 and version 10 is 57×57.
			int size = version * 4 + 17;
			state . Modules = new bool [ size , size ];
			state . FunctionMask = new bool [ size , size ];
			// Timing patterns run along row 6 and column 6, dark on even indices. They are drawn
			// first so the finder patterns drawn next overwrite the parts they cover.
			for ( int i = 0 ; i < size ; i ++ )
			{
				SetFunctionModule ( 6 , i , i % 2 == 0 , ref state );
				SetFunctionModule ( i , 6 , i % 2 == 0 , ref state );
			}
			// Each finder is drawn as a 9×9 square around its centre, clipped to the grid. The
			// rings at distances 2 and 4 are light (the inner ring and the separator), and the
			// other rings are dark.
			var finderCentres = new (int , int) [] {
				(3 , 3) ,
				(size - 4 , 3) ,
				(3 , size - 4)
			};
			foreach ( var centre in finderCentres )
			{
				for ( int dy = -4 ; dy <= 4 ; dy ++ )
				{
					for ( int dx = -4 ; dx <= 4 ; dx ++ )
					{
						int x = centre . Item1 + dx;
						int y = centre . Item2 + dy;
						if ( x >= 0 && y >= 0 && x < size && y < size )
						{
							int distance = Math . Max ( Math . Abs ( dx ) , Math . Abs ( dy ) );
							SetFunctionModule ( x , y , ( distance != 2 ) && ( distance != 4 ) , ref state );
						}
					}
				}
			}
			// Alignment patterns sit at every pair of listed coordinates except the three corners
			// that would overlap finders. For version 2, with {6, 18}, only (18, 18) remains.
			// Version 1's empty list draws none.
			int [] alignment = AlignmentTable [ version ];
			for ( int row = 0 ; row < alignment . Length ; row ++ )
			{
				for ( int column = 0 ; column < alignment . Length ; column ++ )
				{
					if ( ( row != 0 || column != 0 ) && ( row != 0 || column != alignment . Length - 1 ) && ( row != alignment . Length - 1 || column != 0 ) )
					{
						for ( int dy = -2 ; dy <= 2 ; dy ++ )
						{
							for ( int dx = -2 ; dx <= 2 ; dx ++ )
							{
								SetFunctionModule ( alignment [ row ] + dx , alignment [ column ] + dy , Math . Max ( Math . Abs ( dx ) , Math . Abs ( dy ) ) != 1 , ref state );
							}
						}
					}
				}
			}
			// Called with mask 0 only so that FunctionMask reserves the format areas and data
			// placement skips them. The real bits are written after the mask is chosen.
			DrawFormatBits ( state . Modules , state . FunctionMask , size , 0 );
			if ( version >= 7 )
			{
				// Computes the 18-bit version information with the BCH generator 7973 from the QR
				// standard. The 12 shift-and-reduce steps leave the remainder, which is then
				// placed in a 3-wide, 6-tall block near the top-right and mirrored near the
				// bottom-left.
				int remainder = version;
				for ( int i = 0 ; i < 12 ; i ++ )
				{
					remainder = ( remainder << 1 ) ^ ( ( remainder >> 11 ) * 7973 );
				}
				int versionBits = ( version << 12 ) | remainder;
				for ( int i = 0 ; i < 18 ; i ++ )
				{
					bool bit = ( ( versionBits >> i ) & 1 ) != 0;
					int far = size - 11 + i % 3;
					int near = i / 3;
					SetFunctionModule ( far , near , bit , ref state );
					SetFunctionModule ( near , far , bit , ref state );
				}
			}
			// Data bits are placed in two-column strips from the right edge, skipping the column-6
			// timing line. The size is always odd, so the first strip has an even right column and
			// runs bottom to top, and later strips alternate direction. Modules left over once all
			// bits are placed stay light.
			int bitIndex = 0;
			int totalBits = allCodewords . Count * 8;
			for ( int right = size - 1 ; right >= 1 ; right -= 2 )
			{
				if ( right == 6 )
				{
					right = 5;
				}
				for ( int vertical = 0 ; vertical < size ; vertical ++ )
				{
					for ( int j = 0 ; j < 2 ; j ++ )
					{
						int x = right - j;
						int y = ( ( ( right + 1 ) & 2 ) == 0 ) ? ( size - 1 - vertical ) : vertical;
						if ( ! state . FunctionMask [ y , x ] && bitIndex < totalBits )
						{
							state . Modules [ y , x ] = ( ( allCodewords [ bitIndex >> 3 ] >> ( 7 - ( bitIndex & 7 ) ) ) & 1 ) != 0;
							bitIndex ++;
						}
					}
				}
			}

			// Pick the mask with the lowest penalty.
			int bestMask = 0;
			int bestPenalty = int.MaxValue;
			for ( int mask = 0 ; mask < 8 ; mask ++ )
			{
				var trial = ( bool [ , ] ) state . Modules . Clone ();
				ApplyMask ( trial , state . FunctionMask , size , mask );
				DrawFormatBits ( trial , state . FunctionMask , size , mask );
				int penalty = GetPenalty ( trial , size );
				if ( penalty < bestPenalty )
				{
					bestPenalty = penalty;
					bestMask = mask;
				}
			}
			// The grid still holds the unmasked data at this point, so the chosen mask is applied
			// once and its format bits overwrite the placeholder bits.
			ApplyMask ( state . Modules , state . FunctionMask , size , bestMask );
			DrawFormatBits ( state . Modules , state . FunctionMask , size , bestMask );
			return state . Modules;
		}

		// --- internals ---

		private static void DrawFormatBits ( bool [ , ] modules , bool [ , ] functionMask , int size , int mask )
		{
			// Builds 15 format bits: the two level bits (00 for M) followed by the 3-bit mask, a
			// 10-bit BCH remainder using generator 1335, and an XOR with 21522. For mask 0 the
			// data and remainder are 0, so the bits are exactly 21522. Bit 0 is read from the
			// least significant end.
			var state = new FormatDrawState ();
			state . Modules = modules;
			state . FunctionMask = functionMask;
			// Error-correction level M (bits 00) followed by the mask number.
			int data = 0 | mask;
			int remainder = data;
			for ( int i = 0 ; i < 10 ; i ++ )
			{
				remainder = ( remainder << 1 ) ^ ( ( remainder >> 9 ) * 1335 );
			}
			state . FormatBits = ( ( data << 10 ) | remainder ) ^ 21522;
			// The first copy wraps around the top-left finder. Bits 0–5 go down column 8, bits 6
			// to 8 step around (8, 6) and (6, 8) to avoid the timing lines, and bits 9–14 go along
			// row 8 towards x = 0.
			for ( int i = 0 ; i <= 5 ; i ++ )
			{
				SetFunctionModule ( 8 , i , GetBit ( i , ref state ) , ref state );
			}
			SetFunctionModule ( 8 , 7 , GetBit ( 6 , ref state ) , ref state );
			SetFunctionModule ( 8 , 8 , GetBit ( 7 , ref state ) , ref state );
			SetFunctionModule ( 7 , 8 , GetBit ( 8 , ref state ) , ref state );
			for ( int i = 9 ; i < 15 ; i ++ )
			{
				SetFunctionModule ( 14 - i , 8 , GetBit ( i , ref state ) , ref state );
			}
			// The second copy puts bits 0–7 on row 8 at the right edge and bits 8–14 down column 8
			// at the bottom. The module at (8, size − 8) is always set dark.
			for ( int i = 0 ; i < 8 ; i ++ )
			{
				SetFunctionModule ( size - 1 - i , 8 , GetBit ( i , ref state ) , ref state );
			}
			for ( int i = 8 ; i < 15 ; i ++ )
			{
				SetFunctionModule ( 8 , size - 15 + i , GetBit ( i , ref state ) , ref state );
			}
			SetFunctionModule ( 8 , size - 8 , true , ref state );
		}

		/// <summary>
		/// Flips only modules not marked in functionMask using the given mask pattern, so applying
		/// the same mask twice restores the grid. Any value outside 0–6 falls through to the mask-7
		/// formula.
		/// </summary>
		private static void ApplyMask ( bool [ , ] modules , bool [ , ] functionMask , int size , int mask )
		{
			for ( int y = 0 ; y < size ; y ++ )
			{
				for ( int x = 0 ; x < size ; x ++ )
				{
					if ( ! functionMask [ y , x ] )
					{
						bool invert;
						switch ( mask )
						{
							case 0:
								invert = ( x + y ) % 2 == 0;
								break;
							case 1:
								invert = y % 2 == 0;
								break;
							case 2:
								invert = x % 3 == 0;
								break;
							case 3:
								invert = ( x + y ) % 3 == 0;
								break;
							case 4:
								invert = ( x / 3 + y / 2 ) % 2 == 0;
								break;
							case 5:
								invert = x * y % 2 + x * y % 3 == 0;
								break;
							case 6:
								invert = ( x * y % 2 + x * y % 3 ) % 2 == 0;
								break;
							default:
								invert = ( ( x + y ) % 2 + x * y % 3 ) % 2 == 0;
								break;
						}
						if ( invert )
						{
							modules [ y , x ] = ! modules [ y , x ];
						}
					}
				}
			}
		}

		/// <summary>
		/// Sums three terms. The first covers runs in rows (direction 0) and columns (direction 1):
		/// 3 when a run reaches 5, plus 1 for each further module. The second adds 3 for every 2×2
		/// block of one colour, counting overlapping blocks. The third scores the dark share: 57%
		/// gives |57 − 50| / 5 × 10 = 10, and integer division zeroes anything under 55%.
		/// </summary>
		private static int GetPenalty ( bool [ , ] modules , int size )
		{
			int penalty = 0;
			for ( int direction = 0 ; direction < 2 ; direction ++ )
			{
				for ( int line = 0 ; line < size ; line ++ )
				{
					int runLength = 1;
					for ( int position = 1 ; position < size ; position ++ )
					{
						bool current = ( direction == 0 ) ? modules [ line,position ] : modules [ position,line ];
						bool previous = ( direction == 0 ) ? modules [ line,position - 1 ] : modules [ position - 1,line ];
						if ( current == previous )
						{
							runLength ++;
							if ( runLength == 5 )
							{
								penalty += 3;
							}
							else if ( runLength > 5 )
							{
								penalty ++;
							}
						}
						else
						{
							runLength = 1;
						}
					}
				}
			}
			for ( int y = 0 ; y < size - 1 ; y ++ )
			{
				for ( int x = 0 ; x < size - 1 ; x ++ )
				{
					bool colour = modules [ y,x ];
					if ( ( colour == modules [ y,x + 1 ] ) && ( colour == modules [ y + 1,x ] ) && ( colour == modules [ y + 1,x + 1 ] ) )
					{
						penalty += 3;
					}
				}
			}
			int darkCount = 0;
			for ( int y = 0 ; y < size ; y ++ )
			{
				for ( int x = 0 ; x < size ; x ++ )
				{
					if ( modules [ y,x ] )
					{
						darkCount ++;
					}
				}
			}
			int darkPercent = ( darkCount * 100 ) / ( size * size );
			penalty += Math . Abs ( darkPercent - 50 ) / 5 * 10;
			return penalty;
		}

		/// <summary>
		/// Multiplies in GF(256) by shift-and-add over y's bits from the highest, reducing by 285
		/// whenever bit 8 is set. For example, Multiply(2, 128) reaches 256, which reduces to 256 ^
		/// 285 = 29. Inputs must fit in a byte for the single reduction per step to suffice.
		/// </summary>
		private static byte Multiply ( int x , int y )
		{
			int result = 0;
			for ( int i = 7 ; i >= 0 ; i -- )
			{
				result = ( result << 1 ) ^ ( ( result >> 7 ) * 285 );
				result ^= ( ( y >> i ) & 1 ) * x;
			}
			return ( byte ) result;
		}

		/// <summary>
		/// Builds the generator polynomial as the product of (x − 2^i) for i from 0 to degree − 1,
		/// stored highest power first without the leading 1. Degree 1 gives {1}, meaning x + 1.
		/// </summary>
		private static byte [] ComputeDivisor ( int degree )
		{
			var result = new byte [ degree ];
			result [ degree - 1 ] = 1;
			int root = 1;
			for ( int i = 0 ; i < degree ; i ++ )
			{
				for ( int j = 0 ; j < result . Length ; j ++ )
				{
					result [ j ] = Multiply ( result [ j ] , root );
					if ( j + 1 < result . Length )
					{
						result [ j ] ^= result [ j + 1 ];
					}
				}
				root = Multiply ( root , 2 );
			}
			return result;
		}

		/// <summary>
		/// Polynomial long division as a shift register. Each data byte is XORed with the leading
		/// remainder byte, the remainder shifts left, and the divisor scaled by that factor is
		/// XORed in. The result has the divisor's length and is used as the block's ECC bytes.
		/// </summary>
		private static byte [] ComputeRemainder ( byte [] data , byte [] divisor )
		{
			var result = new byte [ divisor . Length ];
			foreach ( var b in data )
			{
				int factor = b ^ result [ 0 ];
				Array . Copy ( result , 1 , result , 0 , result . Length - 1 );
				result [ result . Length - 1 ] = 0;
				for ( int i = 0 ; i < result . Length ; i ++ )
				{
					result [ i ] ^= Multiply ( divisor [ i ] , factor );
				}
			}
			return result;
		}

		// --- bit and block tables ---

		// Per version (1-10): {total codewords, ecc codewords per block,
		// blocks in group 1, data codewords per group-1 block, blocks in
		// group 2, data codewords per group-2 block} - error-correction level M.
		private static readonly int [ ] [ ] BlockTable =
		{
			null ,
			new [ ] { 26 , 10 , 1 , 16 } ,
			new [ ] { 44 , 16 , 1 , 28 } ,
			new [ ] { 70 , 26 , 1 , 44 } ,
			new [ ] { 100 , 18 , 2 , 32 } ,
			new [ ] { 134 , 24 , 2 , 43 } ,
			new [ ] { 172 , 16 , 4 , 27 } ,
			new [ ] { 196 , 18 , 4 , 31 } ,
			new [ ] { 242 , 22 , 2 , 38 , 2 , 39 } ,
			new [ ] { 292 , 22 , 3 , 36 , 2 , 37 } ,
			new [ ] { 346 , 26 , 4 , 43 , 1 , 44 }
		} ;

		// Alignment pattern centre coordinates, per version.
		private static readonly int [ ] [ ] AlignmentTable =
		{
			null ,
			new int[]{} ,
			new [ ] { 6 , 18 } ,
			new [ ] { 6 , 22 } ,
			new [ ] { 6 , 26 } ,
			new [ ] { 6 , 30 } ,
			new [ ] { 6 , 34 } ,
			new [ ] { 6 , 22 , 38 } ,
			new [ ] { 6 , 24 , 42 } ,
			new [ ] { 6 , 26 , 46 } ,
			new [ ] { 6 , 28 , 50 }
		} ;

		// --- helpers ---

		private static void AppendBits ( int value , int length , ref EncodingState state )
		{
			// Appends the low length bits of value, most significant first; AppendBits(4, 4) adds
			// 0, 1, 0, 0.
			for ( int i = length - 1 ; i >= 0 ; i -- )
			{
				state . Bits . Add ( ( ( value >> i ) & 1 ) != 0 );
			}
		}

		/// <summary>
		/// Takes x as the column and y as the row, writing [y, x]. It also marks the module in
		/// FunctionMask so that data placement and masking leave it alone.
		/// </summary>
		private static void SetFunctionModule ( int x , int y , bool dark , ref EncodingState state )
		{
			state . Modules [ y,x ] = dark;
			state . FunctionMask [ y,x ] = true;
		}

		private static bool GetBit ( int index , ref FormatDrawState state )
		{
			return ( ( state . FormatBits >> index ) & 1 ) != 0;
		}

		private static void SetFunctionModule ( int x , int y , bool dark , ref FormatDrawState state )
		{
			state . Modules [ y,x ] = dark;
			state . FunctionMask [ y,x ] = true;
		}

		/// <summary>
		/// A struct passed by ref, but its fields are references, so writes through it land in the
		/// same arrays that Encode later returns.
		/// </summary>
		private struct EncodingState
		{
			public List <bool> Bits;
			public bool [ , ] Modules;
			public bool [ , ] FunctionMask;
		}

		/// <summary>
		/// Wraps the arrays passed to DrawFormatBits, which may be a trial copy, so the format bits
		/// are written into whichever grid is being scored.
		/// </summary>
		private struct FormatDrawState
		{
			public int FormatBits;
			public bool [ , ] Modules;
			public bool [ , ] FunctionMask;
		}
	}
}
