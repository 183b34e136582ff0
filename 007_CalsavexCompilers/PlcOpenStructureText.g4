/*
 * IEC 61131-3 / PLCopen Structured Text, as far as the visitors of this part read it.
 * Literals are matched loosely here; their values are checked by the literal parsers in
 * Implementations/PLCopen/Operations/Parsing/Literals. Keywords are case-insensitive.
 */
grammar PlcOpenStructureText;

// ---------------------------------------------------------------- entry rules

functionBlockOnly : functionBlock EOF ;
functionBlockDefinitionOnly : functionBlockDefinition EOF ;
statementListOnly : statementList EOF ;
statementOnly : statement EOF ;
expressionOnly : expression EOF ;
typeOnly : type EOF ;
variableInitOnly : variableInit EOF ;

// ---------------------------------------------------------------- function blocks

functionBlock : functionBlockDefinition statementList END_FUNCTION_BLOCK ;

functionBlockDefinition
    : FUNCTION_BLOCK fbAccessOptions? ABSTRACT? FINAL? identifier fbExtends? fbImplements?
      (ioVarDeclarations | otherVarDeclarations)*
    ;

fbAccessOptions : PUBLIC | PRIVATE | INTERNAL ;
fbExtends : EXTENDS identifier ;
fbImplements : IMPLEMENTS identifier (Comma identifier)* ;

ioVarDeclarations : inputDefinitions | outputDefinitions | inoutDefinitions ;
otherVarDeclarations : localDefinitions | externalDefinitions ;

inputDefinitions : VAR_INPUT variableDefinitions END_VAR ;
outputDefinitions : VAR_OUTPUT RETAIN? variableDefinitions END_VAR ;
inoutDefinitions : VAR_IN_OUT variableDeclarations END_VAR ;
externalDefinitions : VAR_EXTERNAL variableDeclarations END_VAR ;
localDefinitions : VAR CONSTANT? RETAIN? localVariableDefinitions END_VAR ;

localVariableDefinitions : localVariableDefinition* ;
localVariableDefinition
    : identifier (Comma identifier)* (AT IoAddress)? Colon type (Assign variableInit)? Semicolon
    ;

variableDefinitions : variableDefinition* ;
variableDefinition : variableDeclaration (Assign variableInit)? Semicolon ;

variableDeclarations : (variableDeclaration Semicolon)* ;
variableDeclaration : identifier (Comma identifier)* Colon type ;

// ---------------------------------------------------------------- structs

structDefinition
    : TYPE identifier structExtends? Colon STRUCT variableDefinitions END_STRUCT Semicolon? END_TYPE
    ;
structExtends : EXTENDS identifier ;

// ---------------------------------------------------------------- initialisations

variableInit : structInit | arrayInit | expression ;
structInit : ParLeft structMemberInit (Comma structMemberInit)* ParRight ;
structMemberInit : identifier Assign variableInit ;
arrayInit : BracketLeft arrayElementInit (Comma arrayElementInit)* BracketRight ;
arrayElementInit : arrayMultiElementInit | variableInit ;
arrayMultiElementInit : expression ParLeft variableInit ParRight ;

// ---------------------------------------------------------------- types

type : elementaryType | pointerType | referenceType | arrayType | identifier ;

elementaryType
    : anySignedIntType | anyUnsignedIntType | anyRealType | anyBitType | anyStringType | anyDateType
    | BIT | BOOL | TIME | LTIME
    ;

anySignedIntType : SINT | INT | DINT | LINT ;
anyUnsignedIntType : USINT | UINT | UDINT | ULINT ;
anyRealType : REAL | LREAL ;
anyBitType : BYTE | WORD | DWORD | LWORD ;
anyStringType : (STRING | WSTRING) ((ParLeft | BracketLeft) expression (ParRight | BracketRight))? ;
anyDateType : dtType | ldtType | todType | ltodType | DATE | LDATE ;
dtType : DT | DATE_AND_TIME ;
ldtType : LDT | LDATE_AND_TIME ;
todType : TOD | TIME_OF_DAY ;
ltodType : LTOD | LTIME_OF_DAY ;

pointerType : POINTER TO type ;
referenceType : REFERENCE TO type ;
arrayType : ARRAY BracketLeft arrayRange BracketRight OF type ;
arrayRange : arraySubRange (Comma arraySubRange)* ;
arraySubRange : expression DotDot expression | Mult ;

identifier : Ident ;

// ---------------------------------------------------------------- statements

statementList : statement* ;

statement
    : (assignStatement | ifStatement | caseStatement | forStatement | whileStatement
      | repeatStatement | expression | EXIT | CONTINUE | RETURN)? Semicolon
    ;

assignStatement : (value Assign)+ expression ;

ifStatement
    : IF expression THEN statementList (ELSIF expression THEN statementList)* (ELSE statementList)? END_IF
    ;

caseStatement : CASE expression OF caseElement+ (ELSE statementList)? END_CASE ;
caseElement : caseList Colon statementList ;
caseList : caseListElement (Comma caseListElement)* ;
caseListElement : subRange | caseLabel ;
subRange : caseLabel DotDot caseLabel ;
caseLabel : value | (Plus | Minus)? IntegerLiteral ;

forStatement : FOR value Assign expression TO expression (BY expression)? DO statementList END_FOR ;
whileStatement : WHILE expression DO statementList END_WHILE ;
repeatStatement : REPEAT statementList UNTIL expression END_REPEAT ;

// ---------------------------------------------------------------- expressions, by precedence

expression : xorExpression (OR xorExpression)* ;
xorExpression : andExpression (XOR andExpression)* ;
andExpression : comparison (AND comparison)* ;
comparison : equExpression ((EQ | NEQ) equExpression)* ;
equExpression : addExpression ((LT | LEQ | GT | GEQ) addExpression)* ;
addExpression : mulExpression ((Plus | Minus) mulExpression)* ;
mulExpression : unaryExpression ((Mult | Div | MOD) unaryExpression)* ;
unaryExpression : unaryOperator* primaryExpression ;
unaryOperator : Minus | Plus | NOT ;

primaryExpression : literal | value | sizeOfFun | ParLeft expression ParRight ;

sizeOfFun : SIZEOF ParLeft (type | expression) ParRight ;

literal
    : IntegerLiteral | RealLiteral | BoolLiteral | StringLiteral | WStringLiteral
    | DateLiteral | LDateLiteral | TimeLiteral | LTimeLiteral | TODLiteral | LTODLiteral
    | DTLiteral | LDTLiteral
    ;

value : identifier (access | index | call | Caret)* ;
access : Dot (identifier | DecimalDigits) ;
index : BracketLeft expression (Comma expression)* BracketRight ;
call : ParLeft (argument (Comma argument)*)? ParRight ;
argument : labeledArgument | expression ;
labeledArgument : identifier (Assign | Arrow) expression ;

// ================================================================ lexer

Comment : ('(*' .*? '*)' | '/*' .*? '*/' | '//' ~[\r\n]*) -> channel(HIDDEN) ;
WhiteSpace : [ \t\r\n\f]+ -> skip ;

// literals that start with a keyword come first, so that e.g. INT#5 or TRUE is no keyword
BoolLiteral : T R U E | F A L S E | B O O L '#' [01] ;
DTLiteral : (D T | D A T E '_' A N D '_' T I M E) '#' [0-9:.\-]+ ;
LDTLiteral : (L D T | L D A T E '_' A N D '_' T I M E) '#' [0-9:.\-]+ ;
DateLiteral : (D | D A T E) '#' [0-9\-]+ ;
LDateLiteral : (L D | L D A T E) '#' [0-9\-]+ ;
TODLiteral : (T O D | T I M E '_' O F '_' D A Y) '#' [0-9:.]+ ;
LTODLiteral : (L T O D | L T I M E '_' O F '_' D A Y) '#' [0-9:.]+ ;
TimeLiteral : (T | T I M E) '#' [+\-]? [0-9a-zA-Z_.]+ ;
LTimeLiteral : L T I M E '#' [+\-]? [0-9a-zA-Z_.]+ ;

// the bit number of a bit access (a.3): digits right after one dot, not after '..'
DecimalDigits : {_input.La(-1) == '.' && _input.La(-2) != '.'}? Digit+ ;

IntegerLiteral : (IntTypeName '#' [+\-]?)? (Digit (Digit | '_')* | Digit+ '#' [0-9a-zA-Z_]+) ;
RealLiteral : ((R E A L | L R E A L) '#' [+\-]?)? Digit (Digit | '_')* ('.' Digit (Digit | '_')*)? ([eE] [+\-]? Digit+)? ;
StringLiteral : '\'' ('$' . | ~['$\r\n])* '\'' ;
WStringLiteral : '"' ('$' . | ~["$\r\n])* '"' ;
IoAddress : '%' [a-zA-Z] ([a-zA-Z] | '*')? [0-9.]* ;

// keywords
FUNCTION_BLOCK : F U N C T I O N '_' B L O C K ;
END_FUNCTION_BLOCK : E N D '_' F U N C T I O N '_' B L O C K ;
ABSTRACT : A B S T R A C T ;
FINAL : F I N A L ;
PUBLIC : P U B L I C ;
PRIVATE : P R I V A T E ;
INTERNAL : I N T E R N A L ;
EXTENDS : E X T E N D S ;
IMPLEMENTS : I M P L E M E N T S ;
VAR_INPUT : V A R '_' I N P U T ;
VAR_OUTPUT : V A R '_' O U T P U T ;
VAR_IN_OUT : V A R '_' I N '_' O U T ;
VAR_EXTERNAL : V A R '_' E X T E R N A L ;
VAR : V A R ;
END_VAR : E N D '_' V A R ;
RETAIN : R E T A I N ;
CONSTANT : C O N S T A N T ;
AT : A T ;
TYPE : T Y P E ;
END_TYPE : E N D '_' T Y P E ;
STRUCT : S T R U C T ;
END_STRUCT : E N D '_' S T R U C T ;
IF : I F ;
THEN : T H E N ;
ELSIF : E L S I F ;
ELSE : E L S E ;
END_IF : E N D '_' I F ;
CASE : C A S E ;
OF : O F ;
END_CASE : E N D '_' C A S E ;
FOR : F O R ;
TO : T O ;
BY : B Y ;
DO : D O ;
END_FOR : E N D '_' F O R ;
WHILE : W H I L E ;
END_WHILE : E N D '_' W H I L E ;
REPEAT : R E P E A T ;
UNTIL : U N T I L ;
END_REPEAT : E N D '_' R E P E A T ;
EXIT : E X I T ;
CONTINUE : C O N T I N U E ;
RETURN : R E T U R N ;
SIZEOF : S I Z E O F ;
POINTER : P O I N T E R ;
REFERENCE : R E F E R E N C E ;
ARRAY : A R R A Y ;
AND : A N D ;
OR : O R ;
XOR : X O R ;
NOT : N O T ;
MOD : M O D ;

// elementary type keywords
BIT : B I T ;
BOOL : B O O L ;
BYTE : B Y T E ;
WORD : W O R D ;
DWORD : D W O R D ;
LWORD : L W O R D ;
SINT : S I N T ;
INT : I N T ;
DINT : D I N T ;
LINT : L I N T ;
USINT : U S I N T ;
UINT : U I N T ;
UDINT : U D I N T ;
ULINT : U L I N T ;
REAL : R E A L ;
LREAL : L R E A L ;
STRING : S T R I N G ;
WSTRING : W S T R I N G ;
TIME : T I M E ;
LTIME : L T I M E ;
DATE : D A T E ;
LDATE : L D A T E ;
DT : D T ;
LDT : L D T ;
DATE_AND_TIME : D A T E '_' A N D '_' T I M E ;
LDATE_AND_TIME : L D A T E '_' A N D '_' T I M E ;
TOD : T O D ;
LTOD : L T O D ;
TIME_OF_DAY : T I M E '_' O F '_' D A Y ;
LTIME_OF_DAY : L T I M E '_' O F '_' D A Y ;

Ident : [a-zA-Z_] [a-zA-Z0-9_]* ;

// operators and punctuation
Assign : ':=' ;
Arrow : '=>' ;
LEQ : '<=' ;
GEQ : '>=' ;
NEQ : '<>' ;
EQ : '=' ;
LT : '<' ;
GT : '>' ;
Plus : '+' ;
Minus : '-' ;
Mult : '*' ;
Div : '/' ;
DotDot : '..' ;
Dot : '.' ;
Caret : '^' ;
ParLeft : '(' ;
ParRight : ')' ;
BracketLeft : '[' ;
BracketRight : ']' ;
Comma : ',' ;
Semicolon : ';' ;
Colon : ':' ;

fragment IntTypeName
    : B Y T E | W O R D | D W O R D | L W O R D | U S I N T | U I N T | U D I N T | U L I N T
    | S I N T | I N T | D I N T | L I N T
    ;
fragment Digit : [0-9] ;
fragment A : [aA] ; fragment B : [bB] ; fragment C : [cC] ; fragment D : [dD] ;
fragment E : [eE] ; fragment F : [fF] ; fragment G : [gG] ; fragment H : [hH] ;
fragment I : [iI] ; fragment J : [jJ] ; fragment K : [kK] ; fragment L : [lL] ;
fragment M : [mM] ; fragment N : [nN] ; fragment O : [oO] ; fragment P : [pP] ;
fragment Q : [qQ] ; fragment R : [rR] ; fragment S : [sS] ; fragment T : [tT] ;
fragment U : [uU] ; fragment V : [vV] ; fragment W : [wW] ; fragment X : [xX] ;
fragment Y : [yY] ; fragment Z : [zZ] ;
